/*
 * Lets listeners hear a MediaViewModel's WaveformChanged event without the view model keeping them
 * alive. AddListener and RemoveListener go through one shared manager. The WeakEventManager base
 * calls StartListening when a source gets its first listener, which hooks the single _handler to
 * that source, and StopListening when the source has none left. Each raised event reaches
 * OnWaveformChanged, and DeliverEvent passes it on to the listeners that are still alive.
 */
using System;
using System.Windows;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.Editor.WeakEventManagers
{
    /// <summary>
    /// Manager for a MediaViewModel's WaveformChanged event
    /// </summary>
    public class WaveformDataChangedManager : WeakEventManager
    {
        protected EventHandler _handler;

        protected WaveformDataChangedManager()
        {
            // One delegate instance is kept, so the same handler is added in StartListening and
            // removed in StopListening.
            _handler = OnWaveformChanged;
        }

        public static void AddListener(MediaViewModel source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(MediaViewModel source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        public void OnWaveformChanged(object sender, EventArgs args)
        {
            DeliverEvent(sender, args);
        }

        protected override void StartListening(object source)
        {
            ((MediaViewModel)source).WaveformChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((MediaViewModel)source).WaveformChanged -= _handler;
        }

        protected static WaveformDataChangedManager CurrentManager
        {
            get
            {
                // GetCurrentManager returns null until a manager of this type is registered, so
                // the first access creates and registers it and every later access gets that same
                // instance.
                WaveformDataChangedManager manager = (WaveformDataChangedManager)GetCurrentManager(typeof(WaveformDataChangedManager));
                if (manager == null)
                {
                    manager = new WaveformDataChangedManager();
                    SetCurrentManager(typeof(WaveformDataChangedManager), manager);
                }
                return manager;
            }
        }
    }
}
