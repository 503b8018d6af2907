#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;

#endregion

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class VirtualizingMediaPanel : VirtualPanel
	{
		#region Fields
		
		private IntRange _parentRange = new IntRange(0,0);
		private IntRange _bufferedRange = new IntRange(0,0);
		
		private double _trackHeightSum = 0; // the sum of all track heights.
		private bool _measureAfterLayout = false;
		
		Stopwatch _debugStopwatch;

		private HashSet<MediaViewModelBase> _realizedItems;
		private HashSet<MediaViewModelBase> _subscribedItems = new HashSet<MediaViewModelBase>();
		#endregion

		#region Constructors
		
		public VirtualizingMediaPanel()
		{
			// Disable auto-scrolling when child elements are brought into view
			RequestBringIntoView += MediaPanelRequestBringIntoView;
			LayoutUpdated += MediaPanelLayoutUpdated;
			_debugStopwatch = new Stopwatch();
			_realizedItems = new HashSet<MediaViewModelBase>();
		}
		
		#endregion
		
		#region Events
		
		// Kill the auto-scroll thing that (I think) was happening when adding an item to the Mixer showed
		// how Media Bin is supposed to add a new item (auto-scrolling to it).
		// This rids us of app auto-scrolling with Editor keyboard.
		private static void MediaPanelRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e )
		{
			// Marking the event handled stops the ScrollViewer from scrolling a newly focused or
			// added clip into view.
			e.Handled = true;
		}

		/// <summary>
		/// If we change the TrackInfoDictionary and we have already been drawn we
		/// need to remeasure which requires an invalidation. However if we don't measure 
		/// again we can end up in a situation where we have the wrong heights after loading a project until
		/// we scroll. To fix this we have to wait until the the panel is finished with it's layout update
		/// and then run InvalidateMeasure again. Hopefully this can be cleaned up.
		/// </summary>
		private void MediaPanelLayoutUpdated(object sender, EventArgs e)
		{
			// The flag is cleared before invalidating, so the remeasure happens once per track
			// change rather than after every layout pass.
			if (_measureAfterLayout)
			{
				_measureAfterLayout = false;
				InvalidateMeasure();
			}
		}
		#endregion

		#region Computed Properties

		/// <summary>
		/// This is the range of media that completely fits in the bounds of the parent ScrollViewer of the panel.
		/// </summary>
		/// <value>The parent range.</value>
		public IntRange ParentRange
		{
			get
			{
				// Note that this cannot always be given a lower bound of zero, since the scrollviewer view port
				// range may not start at zero. This can be the case with live-resizing the clip bin.
				_parentRange.Minimum = ParentStartTime;
				_parentRange.Maximum = ParentEndTime;
				return _parentRange;
			}
		}

		/// <summary>
		/// This is the range of media that fits in the parent viewport, plus an extra buffer.
		/// <para>Note: the buffer is given in frames, not pixels. Pixels are only used to calculate this
		/// value once.</para>
		/// </summary>
		public IntRange BufferedRange
		{
			get
			{
				// The pixel buffer is converted to whole frames at the current zoom. For example,
				// 500 px at 2.5 pixels per frame gives a buffer of 200 frames. A negative
				// PixelBuffer makes this range narrower than ParentRange.
				int bufferAsFrames = (int)(PixelBuffer / PixelsPerFrame);
				// The same IntRange instance is returned on every get and overwritten each time. A
				// caller that keeps a reference will see it change on the next read.
				_bufferedRange.Minimum = ParentStartTime - bufferAsFrames;
				_bufferedRange.Maximum = ParentEndTime + bufferAsFrames;
				return _bufferedRange;
			}
		}
		#endregion

		#region Dependency Properties

		public static readonly DependencyProperty TimelineDurationProperty = DependencyProperty.Register(
			"TimelineDuration",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public long TimelineDuration
		{
			get { return (long)GetValue(TimelineDurationProperty); }
			set { SetValue(TimelineDurationProperty, value); }
		}


		public static readonly DependencyProperty PixelBufferProperty = DependencyProperty.Register(
			"PixelBuffer",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(500L, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public long PixelBuffer
		{
			get { return (long)GetValue(PixelBufferProperty); }
			set { SetValue(PixelBufferProperty, value); }
		}


		public static readonly DependencyProperty ParentStartTimeProperty = DependencyProperty.Register(
			"ParentStartTime",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public long ParentStartTime
		{
			get { return (long)GetValue(ParentStartTimeProperty); }
			set { SetValue(ParentStartTimeProperty, value); }
		}


		public static readonly DependencyProperty ParentEndTimeProperty = DependencyProperty.Register(
			"ParentEndTime",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsMeasure, OnParentEndTimeChanged));
		public long ParentEndTime
		{
			get { return (long)GetValue(ParentEndTimeProperty); }
			set { SetValue(ParentEndTimeProperty, value); }
		}
		
		private static void OnParentEndTimeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((VirtualizingMediaPanel)sender).ParentEndTimeChanged();
		}

		/// <summary>
		/// Calls the private method for that has no knowledge of the property itself
		/// </summary>
		public void ParentEndTimeChanged()
		{
			// A change to the viewport's end moves the realization window, so containers must be
			// recomputed.
			InvalidateReality();
		}


		public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register(
			"PixelsPerFrame",
			typeof(double),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public double PixelsPerFrame
		{
			get { return (double)GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}


		public static readonly DependencyProperty UsesTracksProperty = DependencyProperty.Register(
			"UsesTracks",
			typeof(bool),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public bool UsesTracks
		{
			get { return (bool)GetValue(UsesTracksProperty); }
			set { SetValue(UsesTracksProperty, value); }
		}


		public static readonly DependencyProperty TrackInfoDictionaryProperty = DependencyProperty.Register(
			"TrackInfoDictionary",
			typeof(Dictionary<ObjectId, TrackProvider.TrackInfo>),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(
				null,
				FrameworkPropertyMetadataOptions.AffectsMeasure,
				OnTrackInfoDictionaryChanged,
				CoerceTrackInfoDictionaryCallBack));
		public Dictionary<ObjectId, TrackProvider.TrackInfo> TrackInfoDictionary
		{
			get { return (Dictionary<ObjectId, TrackProvider.TrackInfo>)GetValue(TrackInfoDictionaryProperty); }
			set { SetValue(TrackInfoDictionaryProperty, value); }
		}
		
		private static void OnTrackInfoDictionaryChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var panel = (VirtualizingMediaPanel)sender;
			panel.OnTrackInfoDictionaryChanged((Dictionary<ObjectId, TrackProvider.TrackInfo>)e.NewValue);
		}
		
		private static object CoerceTrackInfoDictionaryCallBack(DependencyObject sender, object value)
		{
			VirtualizingMediaPanel panel = sender as VirtualizingMediaPanel;
			var dict = value as Dictionary<ObjectId, TrackProvider.TrackInfo>;
			// WPF does not raise the changed callback when the same dictionary instance is set
			// again. When the contents were mutated in place, only this coercion sees the update,
			// so the change handler is invoked here.
			if (panel != null && dict == panel.TrackInfoDictionary)
			{
				// The coercion is being run after we already told the timeline/mediabin that the collection
				// has changed, so we have to call the change manually since we have the new collection here.
				panel.OnTrackInfoDictionaryChanged((Dictionary<ObjectId, TrackProvider.TrackInfo>)value);
			}
			return value;
		}
		
		private void OnTrackInfoDictionaryChanged(Dictionary<ObjectId, TrackProvider.TrackInfo> newDictionary)
		{
			// A null dictionary leaves the previous _trackHeightSum and measure state untouched.
			if(newDictionary == null)
				return;

			// we want to calculate the height needed for all of the tracks once and use it in measure.
			if (newDictionary.Count > 0)
			{
				var last = newDictionary.Last();
				// The last dictionary entry is taken as the topmost track, so its offset plus
				// height is the full stack height. For example, an offset of 80 and a height of 20
				// give 100. This depends on the dictionary's enumeration order.
				_trackHeightSum = last.Value.Height + last.Value.OffsetFromBottom;
			}
			else
			{
				_trackHeightSum = 0;
			}
			// Invalidating while a measure is still pending would be absorbed into it. In that
			// case the remeasure is deferred to LayoutUpdated instead.
			if (IsMeasureValid)
			{
				InvalidateMeasure();
			}
			else
			{
				_measureAfterLayout = true;
			}
		}
		
		public static readonly DependencyProperty RightmostObjectPixelOffsetProperty = DependencyProperty.Register(
			"RightmostObjectPixelOffset",
			typeof(double),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public double RightmostObjectPixelOffset
		{
			get { return (double)GetValue(RightmostObjectPixelOffsetProperty); }
			set { SetValue(RightmostObjectPixelOffsetProperty, value); }
		}
		
		
		public static readonly DependencyProperty ScrollViewerPixelOffsetProperty = DependencyProperty.Register(
			"ScrollViewerPixelOffset",
			typeof(double),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public double ScrollViewerPixelOffset
		{
			get { return (double)GetValue(ScrollViewerPixelOffsetProperty); }
			set { SetValue(ScrollViewerPixelOffsetProperty, value); }
		}


		public static readonly DependencyProperty PixelsAtEndOfTimelineProperty = DependencyProperty.Register(
			"PixelsAtEndOfTimeline",
			typeof(double),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));
		public double PixelsAtEndOfTimeline
		{
			get { return (double)GetValue(PixelsAtEndOfTimelineProperty); }
			set { SetValue(PixelsAtEndOfTimelineProperty, value); }
		}
		
		
		public static readonly DependencyProperty TrackProviderProperty = DependencyProperty.Register(
			"TrackProvider",
			typeof(TrackProvider),
			typeof(VirtualizingMediaPanel),
			new PropertyMetadata((PropertyChangedCallback)null));
		public TrackProvider TrackProvider
		{
			get { return (TrackProvider)GetValue(TrackProviderProperty); }
			set { SetValue(TrackProviderProperty, value); }
		}
		
		
		public static readonly DependencyProperty MixerIdProperty = DependencyProperty.Register(
			"MixerId",
			typeof(ObjectId),
			typeof(VirtualizingMediaPanel),
			new PropertyMetadata((PropertyChangedCallback)null));
		public ObjectId MixerId
		{
			get { return (ObjectId)GetValue(MixerIdProperty); }
			set { SetValue(MixerIdProperty, value); }
		}

		#endregion

		#region Attached Properties
		
		static public readonly DependencyProperty MediaStartTimeProperty = DependencyProperty.RegisterAttached(
			"MediaStartTime",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		static public void SetMediaStartTime(DependencyObject dependencyObject, long value)
		{
			dependencyObject.SetValue(MediaStartTimeProperty, value);
		}

		static public readonly DependencyProperty MediaDurationProperty = DependencyProperty.RegisterAttached(
			"MediaDuration",
			typeof(long),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		static public void SetMediaDuration(DependencyObject d, long value)
		{
			d.SetValue(MediaDurationProperty, value);
		}


		static public readonly DependencyProperty MediaTrackIdProperty = DependencyProperty.RegisterAttached(
			"MediaTrackId",
			typeof(ObjectId),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata((ObjectId)0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		static public void SetMediaTrackId(DependencyObject d, ObjectId value)
		{
			d.SetValue(MediaTrackIdProperty, value);
		}


		/// <summary>
		/// IsTransition only changes z-order, so it affects arrange and not measure.
		/// </summary>
		static public readonly DependencyProperty IsTransitionProperty = DependencyProperty.RegisterAttached(
			"IsTransition",
			typeof(bool),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentArrange));
		static public void SetIsTransition(DependencyObject d, bool value)
		{
			d.SetValue(IsTransitionProperty, value);
		}


		static public readonly DependencyProperty DesiredMediaHeightProperty = DependencyProperty.RegisterAttached(
			"DesiredMediaHeight",
			typeof(double),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		static public void SetDesiredMediaHeight(DependencyObject d, double value)
		{
			d.SetValue(DesiredMediaHeightProperty, value);
		}


		static public readonly DependencyProperty ShouldDrawToTheLeftWhenMinWidthMetProperty = DependencyProperty.RegisterAttached(
			"ShouldDrawToTheLeftWhenMinWidthMet",
			typeof(bool),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
		static public void SetShouldDrawToTheLeftWhenMinWidthMet(DependencyObject d, bool value)
		{
			d.SetValue(ShouldDrawToTheLeftWhenMinWidthMetProperty, value);
		}


		/// <summary>
		/// The value inherits down the visual tree, so item templates can read the collapsed state
		/// without it being set on each element.
		/// </summary>
		static public readonly DependencyProperty MediaInCollapsedStateProperty = DependencyProperty.RegisterAttached(
			"MediaInCollapsedState",
			typeof(bool),
			typeof(VirtualizingMediaPanel),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));
		static public bool GetMediaInCollapsedState(DependencyObject d)
		{
			return (bool)d.GetValue(MediaInCollapsedStateProperty);
		}
		static public void SetMediaInCollapsedState(DependencyObject d, bool value)
		{
			d.SetValue(MediaInCollapsedStateProperty, value);
		}
		
		#endregion

		#region Helper methods

		/// <summary>
		/// This function can only be used from the context of the MontageTimeline.
		/// Directly using this function from a panel will cause problems.
		/// </summary>
		private double GetTrackHeight(ObjectId trackId)
		{
			if (TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(trackId))
				return TrackInfoDictionary[trackId].Height;
			return 0;
		}

		/// <summary>
		/// This function can only be used from the context of the MontageTimeline.
		/// Directly using this function from a panel will cause problems.
		/// </summary>
		private double GetTrackOffset(ObjectId trackId)
		{
			if (TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(trackId))
				return TrackInfoDictionary[trackId].OffsetFromBottom;
			return 0;
		}

		private void MediaMovedHandler(object sender, MediaViewModelBase.MediaMovedEventArgs e)
		{
			IntRange oldRange = new IntRange(e.OldStartTime, e.OldEndTime);
			IntRange newRange = new IntRange(e.NewStartTime, e.NewEndTime);
			IntRange buffered = BufferedRange;

			if(sender is MediaViewModelBase)
				UpdateMediaViewportState(sender as MediaViewModelBase);

			// A reality pass is needed only when the move crosses the buffered boundary, in either
			// direction. Moves within the buffer, or entirely outside it, only need a
			// viewport-state update.
			if (oldRange.Intersects(buffered) != newRange.Intersects(buffered))
			{
				InvalidateReality();
			}
		}

		private void UpdateMediaViewportState(MediaViewModelBase media)
		{
			IntRange mediaTimeRange = new IntRange(media.StartTime, media.EndTime);
			bool inBuffered = mediaTimeRange.Intersects(this.BufferedRange);
			bool inStrict = mediaTimeRange.Intersects(this.ParentRange);
			// With a non-negative buffer, the buffered range contains the strict range, so Inside
			// is checked first and Buffer covers the margin.
			if (PixelBuffer >= 0)
			{
				if (inStrict)
				{
					media.MediaViewportState = MediaViewModelBase.ViewportState.Inside;
				}
				else if (inBuffered)
				{
					media.MediaViewportState = MediaViewModelBase.ViewportState.Buffer;
				}
				else
					media.MediaViewportState = MediaViewModelBase.ViewportState.Outside;
			}
			else
			{
				// The ranges think we're in the "buffered" range purely to overlap, we
				// need to know the strict viewport range to see if we need to draw "inside"
				if (inStrict && !inBuffered)
				{
					media.MediaViewportState = MediaViewModelBase.ViewportState.Buffer;
				}
				else if (inStrict)
				{
					media.MediaViewportState = MediaViewModelBase.ViewportState.Inside;
				}
				else 
					media.MediaViewportState = MediaViewModelBase.ViewportState.Outside;
			}
		}
		#endregion
		
		#region GenericPanel overrides

		protected override void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
		{
			// Drag&Drop will usually send one CollectionChanged.Reset event to signal the items
			// that have moved.
			if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
			{
				foreach (var subscribed in _subscribedItems)
					subscribed.MediaMoved -= MediaMovedHandler;
				_subscribedItems.Clear();
				var list = sender as IList;
				if (list != null)
				{
					foreach (var item in list)
					{
						var media = item as MediaViewModelBase;
						if (media != null && _subscribedItems.Add(media))
							media.MediaMoved += MediaMovedHandler;
					}
				}
			}
			else if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
			{
				var list = args.NewItems;
				foreach (var item in list)
				{
					var media = item as MediaViewModelBase;
					if (media != null && _subscribedItems.Add(media))
						media.MediaMoved += MediaMovedHandler;
				}
			}
			else if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
			{
				var list = args.OldItems;
				foreach (var item in list)
				{
					var media = item as MediaViewModelBase;
					if (media != null && _subscribedItems.Remove(media))
						media.MediaMoved -= MediaMovedHandler;
				}
			}
			// Any collection change can shift item indexes, so the realized set is emptied. The
			// next pass then treats every in-range item as needing realization.
			_realizedItems.Clear();
		}
		
		protected override object RealizeOverride(System.Collections.IEnumerable items, object state)
		{
			DebugWriteLine("mp start realize: " + _debugStopwatch.ElapsedMilliseconds);
			var children = InternalChildren;
			var generator = ItemContainerGenerator;
			var startIndex = 0;

			if (state != null)
			{
				// state is the index where the previous batch stopped. It is null on a fresh pass.
				startIndex = (int)state;
			}

			//Trying to get the physical items of the 'VirtualPanel' based item control
			var itemsControl = ItemsControl.GetItemsOwner(this);
			if (itemsControl == null || !itemsControl.HasItems)
				return null;

			var logicalItems = itemsControl.Items;

			var realizedCount = 0;
			var virtualizedCount = 0;
			DebugWriteLine("mp itemsControl.Items count: "+logicalItems.Count);

			IntRange parentViewport = this.ParentRange;
			IntRange bufferedViewport = this.BufferedRange;
			for (var itemIndex = startIndex; itemIndex < logicalItems.Count; itemIndex++)
			{
				MediaViewModelBase item = logicalItems[itemIndex] as MediaViewModelBase;
				if (item == null) continue;
				
				UpdateMediaViewportState(item);

				IntRange mediaTimeRange = new IntRange(item.StartTime, item.EndTime);
				if (mediaTimeRange.Intersects(bufferedViewport) || mediaTimeRange.Intersects(parentViewport))
				{
					//Generate the item
					if (!_realizedItems.Contains(item))
					{
						//Create the container.
						RealizeItem(itemIndex,true);
						_realizedItems.Add(item);
						realizedCount++;
					}
				}
				else
				{
					if (_realizedItems.Contains(item))
					{
						//Virtualize the item.
						VirtualizeItem(itemIndex);
						_realizedItems.Remove(item);
						realizedCount++;
					}
				}
				// Work is done in batches. Once more than 20 containers have been created or
				// removed, the current index is returned as state, and the next pass resumes from
				// there. Returning null means the whole list has been processed.
				if (realizedCount > 20)
				{
					return itemIndex;
				}
			} // end items loop
			if (virtualizedCount > 0) DebugWriteLine("!! new realize count: " + virtualizedCount);
			DebugWriteLine("mp end realize: " + _debugStopwatch.ElapsedMilliseconds);
			return null;
		}
		#endregion

		#region VirtualPanel overrides

		/// <summary>
		/// Determines the desired size of the MontageDimension and all the media inside it, as well as
		/// invalidating anything that we may need to invalidate.
		/// </summary>
		/// <param name="availableSize">Total available space for this object</param>
		/// <returns>The desired size of this object. May exceed available size</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			_debugStopwatch.Reset();
			_debugStopwatch.Start();
			DebugWriteLine("===================================================");
			DebugWriteLine("mp start measure: " + _debugStopwatch.ElapsedMilliseconds);
			Size desiredSize = new Size();

			double highestOffsetNegative = 0;

			bool usesTracks = this.UsesTracks;

			DebugWriteLine("mp start measure children: " + _debugStopwatch.ElapsedMilliseconds);
			foreach (var item in Children)
			{
				UIElement child = item as UIElement;

				if (item == null) continue;

				long mediaStartTime = (long)child.GetValue(MediaStartTimeProperty);
				long mediaDuration = (long)child.GetValue(MediaDurationProperty);
				ObjectId mediaTrackId = (ObjectId)child.GetValue(MediaTrackIdProperty);
				double mediaHeight = (double)child.GetValue(DesiredMediaHeightProperty);
				
				// Set the duration, in pixels, of each child
				var pixelDuration = mediaDuration * PixelsPerFrame;
				
				// Since we don't mess with the MinWidth of media in the VirtualPanelMediaItemContainer now,
				// it must be done here
				var fwElement = child as FrameworkElement;
				// MinWidth is applied here because the container does not enforce it. A clip
				// shorter than MinWidth in pixels is measured at MinWidth.
				if (fwElement != null) pixelDuration = Math.Max(fwElement.MinWidth, pixelDuration);
				
				// Measure both width and height of the child
				child.Measure(new Size(pixelDuration, double.PositiveInfinity));

				// If we have tracks, we need to know how tall each clip should be relative to its
				// positional track. Unlike width, the height has a simple correlation between the
				// dependency property - no need for string conversions or something.
				if (usesTracks && TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(mediaTrackId))
				{
					// This is how far a clip rises above the top of the track stack.
					// _trackHeightSum minus the track's offset is the room from the track's bottom
					// to the top of the stack. For example, with a sum of 100, an offset of 80 and
					// a clip height of 40, the panel gains 40 - 20 = 20 px. Because it starts at
					// 0, this never shrinks the height.
					highestOffsetNegative = Math.Max(highestOffsetNegative,
						mediaHeight - (_trackHeightSum - TrackInfoDictionary[mediaTrackId].OffsetFromBottom));
				}

			}
			DebugWriteLine("mp end measure children: " + _debugStopwatch.ElapsedMilliseconds);
			
			// The width covers the timeline plus trailing space. It is never smaller than the
			// rightmost clip plus that space, or than the scroll offset, so the scroll position is
			// not clamped back. For example, 1000 frames at 0.5 px per frame plus 100 px gives
			// 600.
			desiredSize.Width = TimelineDuration * PixelsPerFrame;
			
			desiredSize.Width += PixelsAtEndOfTimeline;
			desiredSize.Width = Math.Max(desiredSize.Width, RightmostObjectPixelOffset + PixelsAtEndOfTimeline);

			desiredSize.Width = Math.Max(desiredSize.Width, ScrollViewerPixelOffset);

			if (usesTracks)
			{
				desiredSize.Height = Math.Max(desiredSize.Height, _trackHeightSum);
				desiredSize.Height += highestOffsetNegative;
			}
			else
			{
				// Without tracks, the panel asks for no height and children fill the arranged
				// height.
				desiredSize.Height = 0;
			}

			DebugWriteLine("mp end measure: " + _debugStopwatch.ElapsedMilliseconds);
			return desiredSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			_debugStopwatch.Reset();
			_debugStopwatch.Start();
			DebugWriteLine("mp start arrange: " + _debugStopwatch.ElapsedMilliseconds);

			bool usesTracks = UsesTracks;

			// generate a list of track IDs that we can use to get a zindex to stack tracks on top of
			// each other.
			var trackOrder = TrackInfoDictionary == null ? null : TrackInfoDictionary.Select(x => x.Key).ToList();
			// Track order is the enumeration order of TrackInfoDictionary. Earlier entries get the
			// higher z-index.
			var zIndexBase = trackOrder == null ? 0 : (trackOrder.Count - 1) * 5;

			DebugWriteLine("arrange count: " + this.Children.Count);

			// Iterate over children and arrange
			foreach (var item in Children)
			{
				UIElement child = item as UIElement;
				long mediaStartTime = (long)child.GetValue(MediaStartTimeProperty);
				ObjectId mediaTrackId = (ObjectId)child.GetValue(MediaTrackIdProperty);
				bool isTransition = (bool)child.GetValue(IsTransitionProperty);
				double trackHeight = usesTracks ? GetTrackHeight(mediaTrackId) : 0;
				bool drawToLeft = (bool)child.GetValue(ShouldDrawToTheLeftWhenMinWidthMetProperty);

				// Actually arrange the child, setting pos x & y & w & h
				double height = 0d;
				if (usesTracks)
					height = (child.DesiredSize.Height < trackHeight) ? trackHeight : child.DesiredSize.Height;
				else
					height = finalSize.Height;

				// x is measured from time zero at the current zoom.
				double x = mediaStartTime * PixelsPerFrame; // this valid when not scrolled to the right

				double y = 0;
				if (usesTracks)
				{
					double trackHeightDiff = trackHeight - height;
					// This reduces to offset + height, so the clip's bottom edge sits exactly at
					// its track's OffsetFromBottom. For example, with finalSize.Height 200, offset
					// 40 and height 30, y is 130.
					double actualTrackHeightOffset = GetTrackOffset(mediaTrackId) + trackHeight - trackHeightDiff;
					y = (finalSize.Height - actualTrackHeightOffset);
				}

				if (drawToLeft)
				{
					var duration = (long)child.GetValue(MediaDurationProperty);
					var pixelDuration = duration * PixelsPerFrame;

					// Only when MinWidth (or content) makes the clip wider than its real duration,
					// the extra width is drawn to the left, so the right edge stays at the clip's
					// end time. For example, 10 frames at 2 pixels per frame is 20 px; with a
					// desired width of 50, x moves left by 30.
					if (pixelDuration < child.DesiredSize.Width)
					{
						double widthDiff = child.DesiredSize.Width - pixelDuration;
						x -= widthDiff;
					}
				}

				child.Arrange(new Rect(x, y, child.DesiredSize.Width, height));

				// if it's in a track, set its zindex so it appears over other tracks, but still under
				// transitions. (which are all on top)
				var zIndex = trackOrder == null ? 0 : (zIndexBase - trackOrder.IndexOf(mediaTrackId)) * 5;
				if (isTransition) zIndex++;
				Panel.SetZIndex(child, zIndex);
			}

			DebugWriteLine("mp end arrange: " + _debugStopwatch.ElapsedMilliseconds);

			return finalSize;
		}
		
		protected override void OnRender(DrawingContext dc)
		{
			_debugStopwatch.Reset();
			_debugStopwatch.Start();
			DebugWriteLine("mp start render: " + _debugStopwatch.ElapsedMilliseconds);
			
			base.OnRender(dc);
			DebugWriteLine("mp end render: " + _debugStopwatch.ElapsedMilliseconds);
		}
		
		protected override Geometry GetLayoutClip(Size layoutSlotSize)
		{
			// Children are clipped to the layout slot. Clips shifted left or extending past the
			// timeline end are cut at the panel edge.
			return new RectangleGeometry(new Rect(0, 0, layoutSlotSize.Width, layoutSlotSize.Height));
		}
		
		#endregion

		#region Debug
		private void DebugWriteLine(string message)
		{
		}
		#endregion
	}
}
