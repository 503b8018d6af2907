using System.Windows;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Executes an ICommand when a RoutedEvent is raised
    /// </summary>
    /// <remarks>
    /// In General, this class is VERY BAD, because it is implemented to ONLY respond to a RoutedEvent. It doesn't expose 
    /// any general purpose DependencyProperty that could be used to trigger the command.
    /// 
    /// Using reflection in the style of InvokeCommandAction could generalize this behavior somewhat, but really, we should
    /// just be generalizing the action at that point.
    /// 
    /// In this case, we use this custom class to make the ThumbScrubber control reusable. We create an UpdatePositionCommand
    /// in the Editor assemlby and bind it to the ThumbScrubber class as a property. The Thumbscrubber (WPFUI assembly)
    /// knows how to handle that command internally -- using this behavior class (which is defined in the EditorUI assembly).
    /// 
    /// Does this matter? Depends.
    /// 
    /// Advantages:
    /// 
    /// 1. If we want to use a standard behavior like the Expression InvokeCommandAction, this allows us to hide the plumbing
    ///    of the implementation inside the ThumbScrubber class. In this sense, we've wrapped the complexity of InvokeCommand
    ///    up in the ThumbScrubber class and we can now treat it like any other general purpose control.
    ///    
    /// Disadvantages:
    /// 
    /// 1. It seems silly to write this class just to handle the one scenario. It is an exercise in futility.
    /// 2. We are hiding internal complexities within the ThumbScrubber
    /// </remarks>
    class RoutedEventExecuteCommandBehavior : Behavior<UIElement>
    {
         UIElement _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            AddHandlerForRoutedEvent();
        }

        /// <summary>
        /// Changing the event re-subscribes the handler: it is removed from the old event and added
        /// to the new one.
        /// </summary>
        public static readonly DependencyProperty RoutedEventProperty = DependencyProperty.Register("RoutedEvent", typeof(RoutedEvent), typeof(RoutedEventExecuteCommandBehavior), new PropertyMetadata(null, OnRoutedEventChanged));

        public RoutedEvent RoutedEvent
        {
            get { return (RoutedEvent)GetValue(RoutedEventProperty); }
            set { SetValue(RoutedEventProperty, value); }
        }

        /// <summary>
        /// Called before OnAttached when set from XAML. In that case _attachedElement is still
        /// null, so both calls do nothing and OnAttached adds the handler later.
        /// </summary>
        static void OnRoutedEventChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((RoutedEventExecuteCommandBehavior)sender).RemoveHandlerForRoutedEvent((RoutedEvent)e.OldValue);
            ((RoutedEventExecuteCommandBehavior)sender).AddHandlerForRoutedEvent();
        }

        private void RemoveHandlerForRoutedEvent(RoutedEvent e)
        {
            if (e != null && _attachedElement != null)
            {
                // RemoveHandler works with a new delegate instance because delegates compare equal
                // by target and method.
                _attachedElement.RemoveHandler(e, new RoutedEventHandler(AttachedElementEventHandler));
            }
        }

        private void AddHandlerForRoutedEvent()
        {
            if (RoutedEvent != null && _attachedElement != null)
            {
                _attachedElement.AddHandler(RoutedEvent, new RoutedEventHandler(AttachedElementEventHandler));
            }
        }

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(RoutedEventExecuteCommandBehavior), new PropertyMetadata(null));

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// The command receives a null parameter and is only run if CanExecute(null) allows it.
        /// </summary>
        void AttachedElementEventHandler(object sender, RoutedEventArgs e)
        {
            if (Command != null && Command.CanExecute(null))
            {
                Command.Execute(null);
            }
        }
    }
}
