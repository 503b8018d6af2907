/*
 * Defers building a timeline item's visual content to the dispatcher. Once loaded with a view
 * model, it queues a lambda that sets Content to the control matching the view model's type.
 * Queued work lives in _currentAction and _dispatcherOperation. Viewport-state changes re-queue
 * pending work at a new priority, and with deferred scrolling on, nothing is queued during a
 * horizontal scroll until the scroll stops. Cleanup aborts pending work and drops the
 * subscriptions.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;

namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
	public class MediaViewBaseWrapper : TimelineMediaViewBase
	{
		#region Private Variables
		
		/// <summary>
		/// ContextIdle runs after Background, so content for items inside the viewport is built
		/// before buffered content.
		/// </summary>
		private static DispatcherPriority BufferPriority = DispatcherPriority.ContextIdle;
		private static DispatcherPriority InsidePriority = DispatcherPriority.Background;
        private DispatcherPriority _dispatcherPriority;
        protected DispatcherOperation _dispatcherOperation;
        /// <summary>
        /// The action most recently queued or held back; it is null once the action has run or been
        /// cancelled.
        /// </summary>
        private Action _currentAction;
        private LoadType _loadType;
		/// <summary>
		/// When true, GetLoadType reports NotLoaded, so ChangeMediaTemplate loads nothing.
		/// </summary>
		private bool _suppressNormalLoad;
		private IPixelsPerFrameProvider _pixelsPerFrameProvider;

		#endregion

		#region Private Properties
		
		private IPixelsPerFrameProvider PixelsPerFrameProvider
		{
			get
			{
				// Caches the provider from MediaVMBase on the first non-null read; while
				// MediaVMBase is null the getter returns null and tries again on the next read.
				return _pixelsPerFrameProvider ?? (_pixelsPerFrameProvider = MediaVMBase != null ? MediaVMBase.PixelsPerFrameProvider : null);
			}
		}

		private double PixelsPerFrame
		{
			get
			{
				// Falls back to 1 pixel per frame when no provider is available.
				return PixelsPerFrameProvider == null ? 1 : PixelsPerFrameProvider.PixelsPerFrame;
			}
		}		
		#endregion

		#region Public Properties
		
		public MediaViewModelBase.ViewportState MediaViewportState
		{
            get { return (MediaViewModelBase.ViewportState)GetValue(MediaViewportStateProperty); }
            set { SetValue(MediaViewportStateProperty, value); }
		}
		
		private static void OnMediaViewportStateChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
		    if (e.NewValue == e.OldValue)
		    {
				return;
		    }

		    var mediaViewBaseWrapper = sender as MediaViewBaseWrapper;
		    mediaViewBaseWrapper.MediaViewportStateChanged((MediaViewModelBase.ViewportState)e.OldValue, (MediaViewModelBase.ViewportState)e.NewValue);
	    }

	    private void MediaViewportStateChanged(MediaViewModelBase.ViewportState oldState, MediaViewModelBase.ViewportState newState)
	    {
	        // Only work still waiting to run is re-queued; with nothing pending, a viewport change
	        // does nothing.
	        if (_currentAction == null )
	        {
		        return;
	        }

	        // Copied because CancelDispatcherOperation sets _currentAction to null before
	        // DispatchAction receives it.
	        Action theAction = _currentAction;

	        // For Buffer or None to Inside, the pending action is re-queued, and DispatchAction
	        // now picks the higher Background priority because the state reads Inside.
	        if ((oldState == MediaViewModelBase.ViewportState.Buffer || oldState == MediaViewModelBase.ViewportState.None))
	        {
		        if (newState == MediaViewModelBase.ViewportState.Inside)
		        {
			        CancelDispatcherOperation();
			        DispatchAction(theAction);
					return;
		        }
	        }

	        // Inside to Buffer re-queues at ContextIdle. Other transitions, such as Outside to
	        // Inside, leave the pending operation at its old priority.
	        if (oldState == MediaViewModelBase.ViewportState.Inside && newState == MediaViewModelBase.ViewportState.Buffer)
	        {
		        CancelDispatcherOperation();
		        DispatchAction(theAction);
	        }
	    }

	    public bool IsScrollingHorizontally
	    {
            get { return (bool)GetValue(IsScrollingHorizontallyProperty); }
            set { SetValue(IsScrollingHorizontallyProperty, value); }
	    }
		
        private static void OnIsScrollingHorizontallyChanged(object sender,DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == e.OldValue)
            {
				return;
            }
			
			var mediaViewBaseWrapper = sender as MediaViewBaseWrapper;
			mediaViewBaseWrapper.IsScrollingHorizontallyChanged((bool)e.OldValue, (bool)e.NewValue);
        }

		private void IsScrollingHorizontallyChanged(bool oldState, bool newState)
		{
			// Acts only when a horizontal scroll stops (newState false) while deferred scrolling
			// is on and an action is held back. DispatchAction then queues it, because
			// IsScrollingHorizontally is now false.
			if (_currentAction == null || newState || !DeferredScrolling)
			{
				return;
			}

			Action theAction = _currentAction;
			CancelDispatcherOperation();
			DispatchAction(theAction);
		}

		public bool DeferredScrolling
		{
            get { return (bool)GetValue(DeferredScrollingProperty); }
            set { SetValue(DeferredScrollingProperty, value); }
		}
		#endregion

		#region Public Methods
		public MediaViewBaseWrapper()
		{
			Loaded += MediaViewBaseWrapperLoaded;
			Unloaded += MediaViewBaseWrapperUnloaded;
            // Starts as NotLoaded so the first ChangeMediaTemplate call that gets a Normal load
            // type goes through.
            _loadType = LoadType.NotLoaded;
			_suppressNormalLoad = false;
		}

	    private void MediaViewBaseWrapperLoaded(object sender, RoutedEventArgs e)
	    {
		    var mediaViewModelBase = MediaVMBase;
		    // Without a view model there is nothing to choose content for, and no provider is
		    // subscribed.
		    if (mediaViewModelBase == null)
		    {
			    return;
		    }

		    if (PixelsPerFrameProvider != null)
		    {
			    PixelsPerFrameProvider.PixelsPerFrameChanged += PixelsPerFrameChangedHandler;
		    }

		    ChangeMediaTemplate();
	    }

	    private void MediaViewBaseWrapperUnloaded(object sender, RoutedEventArgs e)
	    {
		    Cleanup();
	    }

	    private void PixelsPerFrameChangedHandler(object sender, EventArgs e)
	    {
		    var mediaViewModelBase = MediaVMBase;
		    if (mediaViewModelBase == null)
		    {
			    return;
		    }

		    // Re-evaluate your load type for changes in pixels per frame
		    ChangeMediaTemplate();
	    }

	    /// <summary>
	    /// Returns only NotLoaded or Normal, based on _suppressNormalLoad alone.
	    /// </summary>
	    private LoadType GetLoadType()
		{
            if (_suppressNormalLoad)
            {
                return LoadType.NotLoaded;
            }
		    
            return LoadType.Normal;
		}

	    private void ChangeMediaTemplate()
		{
		    LoadType newLoadType = GetLoadType();
			// Loads at most once per load type. After the first Normal load, _loadType equals
			// Normal, so later calls, such as those from pixels-per-frame changes, return here.
			if (newLoadType == LoadType.NotLoaded || _loadType == newLoadType) 
			{
				return;
			}
			
			switch (newLoadType)
            {
                case LoadType.Normal:
                    LazyLoadNormalMedia();
                    break;
            }
		    
            // Set even when LazyLoadNormalMedia matched no view model type and queued nothing.
            _loadType = newLoadType;
		}

	    /// <summary>
	    /// Picks TimelineMedia, TimelineGroup or TimelineStitchedMedia from the view model's
	    /// runtime type, tested in that order with the first match winning. The lambda sets Content
	    /// later on the dispatcher, not now.
	    /// </summary>
	    private void LazyLoadNormalMedia()
	    {
		    var mediaViewModelBase = MediaVMBase;

		    if (mediaViewModelBase is MediaViewModel)
		    {
			    Action templateLoadAction = () => { Content = new TimelineMedia(); };
			    DispatchAction(templateLoadAction);
		    }
		    else if (mediaViewModelBase is GroupViewModel)
		    {
			    Action templateLoadAction = () => { Content = new TimelineGroup(); };
			    DispatchAction(templateLoadAction);
		    }
		    else if (mediaViewModelBase is StitchedMediaViewModel)
		    {
			    Action templateLoadAction = () => { Content = new TimelineStitchedMedia(); };
			    DispatchAction(templateLoadAction);
		    }
	    }
		
		public void Cleanup()
		{
			CancelDispatcherOperation();
			// Loaded and Unloaded are detached too, so a control that is loaded again later does
			// not run the load handler again.
			Loaded -= MediaViewBaseWrapperLoaded;
			Unloaded -= MediaViewBaseWrapperUnloaded;

			if (PixelsPerFrameProvider != null)
			{
				PixelsPerFrameProvider.PixelsPerFrameChanged -= PixelsPerFrameChangedHandler;
			}
		}

		private void CancelDispatcherOperation()
		{
            // Only a still-pending operation can be aborted, and one that is running or done is
            // left alone; _currentAction is cleared in every case.
            if (_dispatcherOperation != null && _dispatcherOperation.Status == DispatcherOperationStatus.Pending)
			{
				_dispatcherOperation.Abort();
			}
						
			_currentAction = null;
		}

		private void DispatchAction(Action action)
        {
			CancelDispatcherOperation();
			
            _currentAction = action;
            // Priority is fixed at queue time from the current viewport state;
            // MediaViewportStateChanged re-queues the action to change it.
            _dispatcherPriority = MediaViewportState == MediaViewModelBase.ViewportState.Inside ? InsidePriority : BufferPriority;

            // With deferred scrolling on during a horizontal scroll, the action is only stored,
            // and IsScrollingHorizontallyChanged queues it when the scroll stops.
            if (DeferredScrolling == false || IsScrollingHorizontally == false)
            {
                _dispatcherOperation = Dispatcher.BeginInvoke(_dispatcherPriority, action);
                _dispatcherOperation.Completed += DispatcherOperationCompleted;
            }				
		}
		
		/// <summary>
		/// Clears the held action so that viewport and scrolling changes no longer re-queue work
		/// that has already run.
		/// </summary>
		private void DispatcherOperationCompleted(object sender, EventArgs e)
		{
			_currentAction = null;
			_dispatcherOperation.Completed -= DispatcherOperationCompleted;
		}
		#endregion
		
		#region Dependency Properties
		/// <summary>
		/// Defaults to Outside, and OnMediaViewportStateChanged reacts to each change.
		/// </summary>
		public static readonly DependencyProperty MediaViewportStateProperty = DependencyProperty.Register("MediaViewportState", typeof(MediaViewModelBase.ViewportState), typeof(MediaViewBaseWrapper), new PropertyMetadata(MediaViewModelBase.ViewportState.Outside, OnMediaViewportStateChanged));						
		public static readonly DependencyProperty IsScrollingHorizontallyProperty = DependencyProperty.Register("IsScrollingHorizontally", typeof(bool), typeof(MediaViewBaseWrapper), new PropertyMetadata(false, OnIsScrollingHorizontallyChanged));
        /// <summary>
        /// Has no change callback; it is read only when an action is dispatched or a scroll stops.
        /// </summary>
        public static readonly DependencyProperty DeferredScrollingProperty = DependencyProperty.Register("DeferredScrolling", typeof(bool), typeof(MediaViewBaseWrapper), new PropertyMetadata(false));
		#endregion

        private enum LoadType
        {
            NotLoaded,
            Normal
        }
    }
}
