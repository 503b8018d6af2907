using System.Windows;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// This is used to reraise an event on a target element. It is useful for instances where a handler is required on a property firing an
    /// event or an element, such as applying a converter on an Orientation property to set the Orientation on a child control.
    /// </summary>
    public class RoutedEventDuplicator : Behavior<UIElement>
    {
        #region Members
        /// <summary>
		/// The RoutedEventProperty.
		/// </summary>
        public static readonly DependencyProperty RoutedEventProperty =
            DependencyProperty.Register("RoutedEvent", typeof(RoutedEvent), typeof(RoutedEventDuplicator),
                new PropertyMetadata(null, OnRoutedEventChanged));

		/// <summary>
		/// The TargetElementProperty
		/// </summary>
        public static readonly DependencyProperty TargetElementProperty =
            DependencyProperty.Register("TargetElement",typeof(UIElement),typeof(RoutedEventDuplicator),new PropertyMetadata(null));

        /// <summary>
        /// The _attached element.
        /// </summary>
        private UIElement _attachedElement;

        /// <summary>
        /// True while the event is being reraised on the target element.
        /// </summary>
        private bool _isReraising;
        #endregion

        #region Methods

        /// <summary>
        /// The on attached.
        /// </summary>
        /// <remarks>
        /// This happens when the behavior is attached to a control, after xaml has loaded.
        /// </remarks>
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            AddHandlerForRoutedEvent();
        }

        private static void OnRoutedEventChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting RoutedEvent before the behavior is attached adds nothing here; OnAttached
            // adds the handler once the element is known.
            var duplicator = (RoutedEventDuplicator)sender;

            // A new RoutedEvent value moves the handler; the old event is unhooked first so it
            // stops being reraised.
            duplicator.RemoveHandlerForRoutedEvent((RoutedEvent) e.OldValue);
            duplicator.AddHandlerForRoutedEvent();
        }

        private void RemoveHandlerForRoutedEvent(RoutedEvent e)
        {
            if (e != null && _attachedElement != null)
            {
                // RemoveHandler matches by delegate target and method, so a fresh delegate
                // instance unhooks the one added earlier.
                _attachedElement.RemoveHandler(e, new RoutedEventHandler(AttachedElementEventHandler));
            }
        }

        private void AddHandlerForRoutedEvent()
        {
            if (RoutedEvent != null && _attachedElement != null)
            {
                // handledEventsToo is true so the event is still duplicated when an earlier
                // handler already marked it handled.
                _attachedElement.AddHandler(RoutedEvent, new RoutedEventHandler(AttachedElementEventHandler), true);
            }
        }

        /// <summary>
		/// Get or sets the UIElement
		/// </summary>
        public UIElement TargetElement
        {
            get
            {
                return (UIElement)GetValue(TargetElementProperty);
            }
            set
            {
                SetValue(TargetElementProperty, value);
            }
        }

        /// <summary>
        /// Reraises the event on the target element, keeping the event's handled state.
        /// </summary>
        private void AttachedElementEventHandler(object sender, RoutedEventArgs e)
        {
            if (TargetElement == null || _isReraising)
                return;

            // The same args object is reraised, so Handled is cleared to let target handlers run
            // and restored afterwards for the source's remaining handlers.
            var wasHandled = e.Handled;
            if (e.Handled)
                e.Handled = false;
            _isReraising = true;
            try
            {
                TargetElement.RaiseEvent(e);
            }
            finally
            {
                _isReraising = false;
            }
            if (wasHandled)
                e.Handled = true;
        }

	    #endregion
		#region RoutedEvent

		/// <summary>
		/// Gets or sets the RoutedEvent
		/// </summary>
		public RoutedEvent RoutedEvent
		{
			get
			{
				return (RoutedEvent)GetValue(RoutedEventProperty);
			}
			set
			{
				SetValue(RoutedEventProperty, value);
			}
		}

		#endregion
	}
}
