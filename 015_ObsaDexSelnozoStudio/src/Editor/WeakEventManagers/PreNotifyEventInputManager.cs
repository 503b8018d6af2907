/*
 * Delivers InputManager.PreNotifyInput events to weakly referenced listeners through the WPF
 * WeakEventManager pattern. AddListener registers a listener against an InputManager source, and
 * the base class then attaches the shared _handler through StartListening. OnNotifyInput hands
 * each event to DeliverEvent, which calls the listeners' ReceiveWeakEvent.
 */
using System.Windows;
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.Editor.WeakEventManagers
{
	public class PreNotifyEventInputManager : WeakEventManager
	{
        protected NotifyInputEventHandler _handler;

        protected PreNotifyEventInputManager()
        {
            _handler = OnNotifyInput;
        }

        public static void AddListener(object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }
 
        public void OnNotifyInput(object sender, NotifyInputEventArgs args)
        {
            DeliverEvent(sender, args);
        }
 
        /// <summary>
        /// The source passed to AddListener must be an InputManager, such as InputManager.Current,
        /// or this cast throws.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((InputManager)source).PreNotifyInput += _handler;
        }
 
        protected override void StopListening(object source)
        {
            ((InputManager)source).PreNotifyInput -= _handler;
        }
            
        /// <summary>
        /// Lazily creates and registers the one manager for this type on first access.
        /// </summary>
        protected static PreNotifyEventInputManager CurrentManager
        {
            get
            {
                PreNotifyEventInputManager manager = (PreNotifyEventInputManager)GetCurrentManager(typeof(PreNotifyEventInputManager));
                if (manager == null)
                {
                    manager = new PreNotifyEventInputManager();
                    SetCurrentManager(typeof(PreNotifyEventInputManager), manager);
                }
                return manager;
            }
        }
	}
}
