// Stand-in for System.Windows.Interactivity's EventTrigger and TriggerAction (the library is not
// served): runs its actions when the named event of its source (or of the owner) is raised. A
// Freezable, so that a binding on SourceObject finds the names of its owner.
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public abstract class TriggerAction : DependencyObject
    {
        public DependencyObject AssociatedObject { get; internal set; }

        protected internal abstract void Invoke(object parameter);
    }

    [ContentProperty("Actions")]
    public class EventTrigger : Animatable
    {
        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            "SourceObject", typeof(object), typeof(EventTrigger), new PropertyMetadata(null, OnSourceObjectChanged));

        private object _hookedSource;
        private EventInfo _hookedEvent;
        private Delegate _handler;

        public EventTrigger()
        {
            Actions = new Collection<TriggerAction>();
        }

        public string EventName { get; set; }

        public object SourceObject
        {
            get { return GetValue(SourceObjectProperty); }
            set { SetValue(SourceObjectProperty, value); }
        }

        public Collection<TriggerAction> Actions { get; private set; }

        public DependencyObject AssociatedObject { get; private set; }

        /// <summary>
        /// This stub has no Detach, so the handler stays on its source until SourceObject changes.
        /// </summary>
        internal void Attach(DependencyObject owner)
        {
            AssociatedObject = owner;
            foreach (var action in Actions)
            {
                action.AssociatedObject = owner;
            }
            Hook(SourceObject ?? owner);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }

        private static void OnSourceObjectChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            if (trigger.AssociatedObject != null)
            {
                trigger.Hook(e.NewValue ?? trigger.AssociatedObject);
            }
        }

        private void Hook(object source)
        {
            if (_hookedSource != null)
            {
                _hookedEvent.RemoveEventHandler(_hookedSource, _handler);
                _hookedSource = null;
            }
            // Here an event name that the source lacks leaves the trigger unhooked without error,
            // whereas the real trigger throws ArgumentException.
            var eventInfo = source == null || EventName == null ? null : source.GetType().GetEvent(EventName);
            if (eventInfo == null)
            {
                return;
            }
            var invoke = typeof(EventTrigger).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, invoke);
            eventInfo.AddEventHandler(source, _handler);
            _hookedSource = source;
            _hookedEvent = eventInfo;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (var action in Actions)
            {
                action.Invoke(e);
            }
        }
    }
}
