/*
 * Lets listeners receive CollectionChanged events from an ObservableCollection of
 * AudioLevelKeyframeViewModel without the collection holding strong references to them, through
 * the WPF WeakEventManager pattern. The static AddListener and RemoveListener go through a lazily
 * created manager for this type. The base class calls StartListening and StopListening to attach
 * the shared handler to a source, and OnNotifyChanged forwards each event to the registered
 * listeners' ReceiveWeakEvent.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.Editor.WeakEventManagers
{
    /// <summary>
    /// Manager for CollectionChangedEventHandlers
    /// </summary>
    public class AudioLevelKeyframeCollectionChangedEventHandlerManager : WeakEventManager
    {
        /// <summary>
        /// Created once in the constructor and reused for subscribing and unsubscribing every
        /// source.
        /// </summary>
        protected NotifyCollectionChangedEventHandler _handler;
        
        protected AudioLevelKeyframeCollectionChangedEventHandlerManager()
        {
            _handler = OnNotifyChanged;
        }

        public static void AddListener(object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(object source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }
 
        public void OnNotifyChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            DeliverEvent(sender, args);
        }
 
        /// <summary>
        /// The source must be an ObservableCollection&lt;AudioLevelKeyframeViewModel&gt;; any other
        /// type makes this cast throw InvalidCastException.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((ObservableCollection< AudioLevelKeyframeViewModel >)source).CollectionChanged += _handler;
        }
 
        protected override void StopListening(object source)
        {
            ((ObservableCollection< AudioLevelKeyframeViewModel >)source).CollectionChanged -= _handler;
        }
            
        /// <summary>
        /// Returns the manager registered for this type, creating and registering one on first use
        /// so that all callers share a single instance.
        /// </summary>
        protected static AudioLevelKeyframeCollectionChangedEventHandlerManager CurrentManager
        {
            get
            {
                AudioLevelKeyframeCollectionChangedEventHandlerManager manager = (AudioLevelKeyframeCollectionChangedEventHandlerManager)GetCurrentManager(typeof(AudioLevelKeyframeCollectionChangedEventHandlerManager));
                if (manager == null)
                {
                    manager = new AudioLevelKeyframeCollectionChangedEventHandlerManager();
                    SetCurrentManager(typeof(AudioLevelKeyframeCollectionChangedEventHandlerManager), manager);
                }
                return manager;
            }
        }
    }
}   
