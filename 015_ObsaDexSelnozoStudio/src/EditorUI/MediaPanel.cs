/*
 * Lays out timeline media as WPF panels by turning frame-based attached values (start time,
 * duration, track id or index) into pixel rectangles, multiplying each by PixelsPerFrame.
 * BasicMediaPanel places each child on a track whose height and bottom offset come from
 * TrackInfoDictionary. Its measured height grows past the tracks when a child asks for more room,
 * and its z-order follows the dictionary's key order. Each change to that dictionary recomputes a
 * cached total track height and requests a new measure, deferring it to LayoutUpdated if a measure
 * is already pending. StretchMediaPanel instead splits its height evenly into TrackCount rows
 * indexed from the bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using EditorDataTypes = ObsaDex.SelnozoStudio.EditorDataTypes;
using ViewModel = ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI
{
	public class BasicMediaPanel : Panel
	{
		/// <summary>
		/// Horizontal scale shared by measure and arrange: a child at frame 100 with 2.0 pixels per
		/// frame starts at x = 200.
		/// </summary>
		public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register(
				"PixelsPerFrame",
				typeof(double),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(1.0,FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// When false, track heights and offsets are ignored, children are arranged from the top at
		/// the full arranged height, and the measured height is zero.
		/// </summary>
		public static readonly DependencyProperty UsesTracksProperty = DependencyProperty.Register(
				"UsesTracks",
				typeof(bool),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Keyed by track id; the last entry's height plus bottom offset is taken as the total
		/// height of all tracks, so that entry is expected to be the topmost track.
		/// </summary>
		public static readonly DependencyProperty TrackInfoDictionaryProperty = DependencyProperty.Register(
				"TrackInfoDictionary",
				typeof(Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo>),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, OnTrackInfoDictionaryChanged, CoerceTrackInfoDictionaryCallBack));

		/// <summary>
		/// The measured width is at least this offset plus PixelsAtEndOfTimeline, so the panel
		/// reaches the rightmost object even when no child extends that far.
		/// </summary>
		public static readonly DependencyProperty RightmostObjectPixelOffsetProperty = DependencyProperty.Register(
				"RightmostObjectPixelOffset",
				typeof(double),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Acts as a floor for the measured width, so the panel never reports itself narrower than
		/// this offset.
		/// </summary>
		public static readonly DependencyProperty ScrollViewerPixelOffsetProperty = DependencyProperty.Register(
				"ScrollViewerPixelOffset",
				typeof(double),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Padding added after the rightmost child when measuring width.
		/// </summary>
		public static readonly DependencyProperty PixelsAtEndOfTimelineProperty = DependencyProperty.Register(
				"PixelsAtEndOfTimeline",
				typeof(double),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty TrackProviderProperty = DependencyProperty.Register(
				"TrackProvider",
				typeof(ViewModel.TrackProvider),
				typeof(BasicMediaPanel),
				new PropertyMetadata(null));

		public static readonly DependencyProperty MixerIdProperty = DependencyProperty.Register(
				"MixerId",
				typeof(EditorDataTypes.ObjectId),
				typeof(BasicMediaPanel),
				new PropertyMetadata(null));
		
		public static readonly DependencyProperty MediaStartTimeProperty = DependencyProperty.RegisterAttached(
				"MediaStartTime",
				typeof(long),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0L,FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty MediaDurationProperty = DependencyProperty.RegisterAttached(
				"MediaDuration",
				typeof(long),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public static readonly DependencyProperty MediaTrackIdProperty = DependencyProperty.RegisterAttached(
				"MediaTrackId",
				typeof(EditorDataTypes.ObjectId),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata((EditorDataTypes.ObjectId)0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// Transitions get one more z-index than other media on the same track, so they render
		/// above that media.
		/// </summary>
		public static readonly DependencyProperty IsTransitionProperty = DependencyProperty.RegisterAttached(
				"IsTransition",
				typeof(bool),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentArrange));

		/// <summary>
		/// Height a child asks for; in measure, any part above the top of all tracks (measured from
		/// the child's track bottom) is added to the panel height.
		/// </summary>
		public static readonly DependencyProperty DesiredMediaHeightProperty = DependencyProperty.RegisterAttached(
				"DesiredMediaHeight",
				typeof(double),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// When set, and the child's desired width is larger than its duration in pixels, arrange
		/// shifts the child left so its right edge stays at the duration's end.
		/// </summary>
		public static readonly DependencyProperty ShouldDrawToTheLeftWhenMinWidthMetProperty = DependencyProperty.RegisterAttached(
				"ShouldDrawToTheLeftWhenMinWidthMet",
				typeof(bool),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>
		/// This should not be set in user code!  It is intended to be set by the BasicMediaPanel and read in the EditorUIModel
		/// </summary>
		public static readonly DependencyProperty MediaInCollapsedStateProperty = DependencyProperty.RegisterAttached(
				"MediaInCollapsedState",
				typeof(bool),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

		public BasicMediaPanel()
			: base()
		{
			// Marks every bring-into-view request raised inside the panel as handled (see the
			// handler).
			this.RequestBringIntoView += new RequestBringIntoViewEventHandler(MediaPanelRequestBringIntoView);
			// Runs the measure that OnTrackInfoDictionaryChanged deferred, after the current
			// layout pass.
			this.LayoutUpdated += new EventHandler(MediaPanelLayoutUpdated);
		}

		private static void MediaPanelRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			//Setting this property to handled will keep us from scrolling like crazy after certain operations, like deleting an object.
			e.Handled = true;
		}

		private void MediaPanelLayoutUpdated(object sender, EventArgs e)
		{
			// The flag is cleared before invalidating, so each request causes only one deferred
			// measure.
			if (_measureAfterLayout)
			{
				_measureAfterLayout = false;
				this.InvalidateMeasure();
			}
		}

        public double PixelsPerFrame
		{
			get
			{
				return (double)GetValue(PixelsPerFrameProperty);
			}
			set
			{
				SetValue(PixelsPerFrameProperty, value);
			}
		}

		public bool UsesTracks
		{
			get
			{
				return (bool)GetValue(UsesTracksProperty);
			}
			set
			{
				SetValue(UsesTracksProperty, value);
			}
		}

		public Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo> TrackInfoDictionary
		{
			get
			{
				return (Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo>)GetValue(TrackInfoDictionaryProperty);
			}
			set
			{
				SetValue(TrackInfoDictionaryProperty, value);
			}
		}

		private static void OnTrackInfoDictionaryChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			((BasicMediaPanel)sender).OnTrackInfoDictionaryChanged((Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo>)e.NewValue);
		}

		/// <summary>
		/// WPF raises the changed callback only when the value differs. Setting the same dictionary
		/// instance again, for example after its contents changed, would therefore not refresh the
		/// cached height. Coercion runs on each set, so the refresh happens here when the reference
		/// is unchanged.
		/// </summary>
		private static object CoerceTrackInfoDictionaryCallBack(DependencyObject sender, object value)
		{
			BasicMediaPanel senderAsPanel = sender as BasicMediaPanel;
			Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo> infoDictionary = value as Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo>;

			if(senderAsPanel != null && infoDictionary == senderAsPanel.TrackInfoDictionary)
			{
				senderAsPanel.OnTrackInfoDictionaryChanged((Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo>)value);
			}

			return value;
		}

		/// <summary>
		/// Recomputes _trackHeightSum from the last entry: Height 40 and OffsetFromBottom 120 give
		/// a sum of 160. A null dictionary leaves both the cached sum and the measure state
		/// untouched.
		/// </summary>
		private void OnTrackInfoDictionaryChanged(Dictionary<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo> newDictionary)
		{
			if(newDictionary == null)
			{
				return;
			}

			if(newDictionary.Count > 0)
			{
				KeyValuePair<EditorDataTypes.ObjectId, ViewModel.TrackProvider.TrackInfo> lastInfo = newDictionary.Last();
				_trackHeightSum = lastInfo.Value.Height + lastInfo.Value.OffsetFromBottom;
			}
			else
			{
				_trackHeightSum = 0;
			}

			// If a measure is already pending, invalidating is postponed: the flag makes
			// MediaPanelLayoutUpdated invalidate once layout finishes.
			if(IsMeasureValid)
			{
				InvalidateMeasure();
			}
			else
			{
				_measureAfterLayout = true;
			}
		}


		public double RightmostObjectPixelOffset
		{
			get
			{
				return (double)GetValue(RightmostObjectPixelOffsetProperty);
			}
			set
			{
				SetValue(RightmostObjectPixelOffsetProperty, value);
			}
		}

		public double ScrollViewerPixelOffset
		{
			get
			{
				return (double)GetValue(ScrollViewerPixelOffsetProperty);
			}
			set
			{
				SetValue(ScrollViewerPixelOffsetProperty, value);
			}
		}

		public double PixelsAtEndOfTimeline
		{
			get
			{
				return (double)GetValue(PixelsAtEndOfTimelineProperty);
			}
			set
			{
				SetValue(PixelsAtEndOfTimelineProperty, value);
			}
		}

        public ViewModel.TrackProvider TrackProvider
		{
			get
			{
				return (ViewModel.TrackProvider)GetValue(TrackProviderProperty);
			}
			set
			{
				SetValue(TrackProviderProperty, value);
			}
		}

		public EditorDataTypes.ObjectId MixerId
		{
			get
			{
				return (EditorDataTypes.ObjectId)GetValue(MixerIdProperty);
			}
			set
			{
				SetValue(MixerIdProperty, value);
			}
		}

		public static void SetMediaStartTime(DependencyObject dependencyObject, long value)
		{
			dependencyObject.SetValue(MediaStartTimeProperty,  value);
		}

		public static void SetMediaDuration(DependencyObject d, long value)
		{
			d.SetValue(MediaDurationProperty, value);
		}

        public static void SetMediaTrackId(DependencyObject d, EditorDataTypes.ObjectId value)
		{
			d.SetValue(MediaTrackIdProperty, value);
		}

		public static void SetIsTransition(DependencyObject d, bool value)
		{
			d.SetValue(IsTransitionProperty, value);
		}

		public static void SetDesiredMediaHeight(DependencyObject d, double value)
		{
			d.SetValue(DesiredMediaHeightProperty, value);
		}

		public static void SetShouldDrawToTheLeftWhenMinWidthMet(DependencyObject d, bool value)
		{
			d.SetValue(ShouldDrawToTheLeftWhenMinWidthMetProperty, value);
		}

		public static bool GetMediaInCollapsedState(DependencyObject d)
		{
			return (bool)d.GetValue(MediaInCollapsedStateProperty);
		}

		public static void SetMediaInCollapsedState(DependencyObject d, bool value)
		{
			d.SetValue(MediaInCollapsedStateProperty, value);
		}

        /// <summary>
        /// A null dictionary or an unknown track id gives 0, so such children get no track height
        /// or offset.
        /// </summary>
        private double GetTrackHeight(EditorDataTypes.ObjectId trackId)
		{
			if(TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(trackId))
			{
				return TrackInfoDictionary[trackId].Height;
			}

			return 0.0;
		}

        private double GetTrackOffset(EditorDataTypes.ObjectId trackId)
		{
			if(TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(trackId))
			{
				return TrackInfoDictionary[trackId].OffsetFromBottom;
			}

			return 0.0;
		}

		/// <summary>
		/// Width is the largest right edge of any child (start plus duration in pixels, raised to
		/// MinWidth), then the end padding and the two offset floors are applied. Height is the
		/// cached track total plus the largest amount any child rises above the tracks.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = new Size();
			double nonTrackHeight = 0.0;

            bool usesTracks = UsesTracks;

            foreach (UIElement element in Children.Cast<UIElement>().Where(element => element != null))
			{
				long startTime = (long)element.GetValue(MediaStartTimeProperty);
				long duration = (long)element.GetValue(MediaDurationProperty);
                EditorDataTypes.ObjectId trackId = (EditorDataTypes.ObjectId)element.GetValue(MediaTrackIdProperty);
				double res = (double)element.GetValue(DesiredMediaHeightProperty);

				// Example: start 100 and duration 50 at 2.0 pixels per frame give offset 200 and
				// width 100, so this child needs 300 pixels.
				double locationOffset = startTime * PixelsPerFrame;
				double widthInPixels = duration * PixelsPerFrame;

				if(element is FrameworkElement)
				{
					widthInPixels = Math.Max(((FrameworkElement)element).MinWidth, widthInPixels);
				}

				// Height is unconstrained, so each child reports its natural height; arrange uses
				// that height when it is taller than the track.
				element.Measure(new Size(widthInPixels, double.PositiveInfinity));

				desiredSize.Width = Math.Max(desiredSize.Width, locationOffset + widthInPixels);

                // Overflow is the desired height minus the room from the track's bottom to the top
                // of all tracks: total 160, track offset 120 and desired 60 give 60 - 40 = 20
                // extra pixels. Children on unknown tracks add nothing.
                if (usesTracks && TrackInfoDictionary != null && TrackInfoDictionary.ContainsKey(trackId))
				{
					nonTrackHeight = Math.Max(nonTrackHeight, res - (_trackHeightSum - TrackInfoDictionary[trackId].OffsetFromBottom));
				}
			}

			// Padding is added to the child-based width before the floors, and the
			// RightmostObjectPixelOffset floor includes it too.
			desiredSize.Width += PixelsAtEndOfTimeline;
			desiredSize.Width = Math.Max(desiredSize.Width, RightmostObjectPixelOffset + PixelsAtEndOfTimeline);
            desiredSize.Width = Math.Max(desiredSize.Width, ScrollViewerPixelOffset);

            if (usesTracks)
            {
                desiredSize.Height = Math.Max(desiredSize.Height, _trackHeightSum);
                desiredSize.Height += nonTrackHeight;
            }
            else
            {
                desiredSize.Height = 0;
            }

			return desiredSize;
		}

		/// <summary>
		/// Each child is placed at its start frame and sized to its desired width. With tracks, the
		/// child's bottom edge sits on its track's bottom, so a child taller than the track grows
		/// upward.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
            bool usesTracks = UsesTracks;

            // The dictionary's key order defines the z-order of tracks below.
            List<EditorDataTypes.ObjectId> trackOrder = TrackInfoDictionary == null ? 
                                                            null : 
                                                            TrackInfoDictionary.Select(x => x.Key).ToList();

            int trackCount = trackOrder == null ? 0 : (trackOrder.Count-1)*5;

            foreach (UIElement element in Children)
			{
				long startTime = (long)element.GetValue(MediaStartTimeProperty);
                EditorDataTypes.ObjectId trackId = (EditorDataTypes.ObjectId)element.GetValue(MediaTrackIdProperty);
				bool isTransition = (bool)element.GetValue(IsTransitionProperty);

                double trackHeight = usesTracks ? GetTrackHeight(trackId) : 0;
                bool shouldDrawLeft = (bool)element.GetValue(ShouldDrawToTheLeftWhenMinWidthMetProperty);
                double height;
                if (usesTracks)
                {
                    // A child is never arranged shorter than its track, but it may be taller.
                    height = element.DesiredSize.Height < trackHeight ? trackHeight : element.DesiredSize.Height;
                }
                else
                {
                    height = finalSize.Height;
                }
				double left = startTime * PixelsPerFrame;
				double top = 0;

                if (usesTracks)
                {
                    // bottomPad is zero or negative, so trackOffset works out to the track's
                    // bottom offset plus the child's height. Example: final height 180, track
                    // offset 40 and child height 60 give top 80 and bottom 140, which is 40 above
                    // the panel's bottom.
                    double bottomPad = trackHeight - height;
                    double trackOffset = GetTrackOffset(trackId) + trackHeight - bottomPad;
                    top = finalSize.Height - trackOffset;
                }

				// Example: 10 frames at 2.0 pixels per frame is 20 pixels; with a desired width of
				// 50, left moves back by 30 so the child ends where its duration ends.
				if(shouldDrawLeft)
				{
                    long duration = (long)element.GetValue(MediaDurationProperty);
					double widthInPixels = duration * PixelsPerFrame;
					if(widthInPixels < element.DesiredSize.Width)
					{
						double padWidth = element.DesiredSize.Width - widthInPixels;
						left -= padWidth;
					}
				}

				element.Arrange(new Rect(left, top, element.DesiredSize.Width, height));
                // Earlier tracks in dictionary order get higher z-indexes. With three tracks
                // trackCount is 10, so indexes 0, 1 and 2 get 50, 45 and 40. The steps of five
                // leave room for the transition increment below.
                int zIndex = trackOrder == null ? 0 : (trackCount - trackOrder.IndexOf(trackId))*5;
                if(isTransition)
                {
                    ++zIndex;
                }
				Panel.SetZIndex(element, zIndex);
			}

			return finalSize;
		}

		/// <summary>
		/// Clips rendering to the layout slot, so children shifted left or grown above the tracks
		/// are not drawn outside the panel.
		/// </summary>
		protected override Geometry GetLayoutClip(Size layoutSlotSize)
		{
			return new RectangleGeometry(new Rect(0, 0, layoutSlotSize.Width, layoutSlotSize.Height));
		}

		#region Private Members

		/// <summary>
		/// Total height of all tracks, taken from the last dictionary entry; set in
		/// OnTrackInfoDictionaryChanged and read by MeasureOverride.
		/// </summary>
		double _trackHeightSum;
		/// <summary>
		/// Set when a dictionary change arrives while measure is already invalid;
		/// MediaPanelLayoutUpdated consumes and clears it.
		/// </summary>
		bool _measureAfterLayout;
		#endregion Private Members
	}

	/// <summary>
	/// Splits the full height evenly into TrackCount rows, with index 0 at the bottom. TrackCount
	/// starts at one row and must stay positive; zero divides to an infinite or NaN row height.
	/// </summary>
	public class StretchMediaPanel : BasicMediaPanel
	{
		public static readonly DependencyProperty TrackCountProperty = DependencyProperty.Register(
				"TrackCount",
				typeof(long),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(1L, FrameworkPropertyMetadataOptions.AffectsMeasure));

		public static readonly DependencyProperty MediaTrackIndexProperty = DependencyProperty.RegisterAttached(
				"MediaTrackIndex",
				typeof(long),
				typeof(BasicMediaPanel),
				new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		public long TrackCount
		{
			get
			{
				return (long)GetValue(TrackCountProperty);
			}
			set
			{
				SetValue(TrackCountProperty, value);
			}
		}

		public static void SetMediaTrackIndex(DependencyObject d, long value)
		{
			d.SetValue(MediaTrackIndexProperty, value);
		}

		/// <summary>
		/// The available height is split across TrackCount rows, and each child is measured to one
		/// row. An infinite available height is treated as zero, so the panel then asks for no
		/// height and each row is zero high.
		/// </summary>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = new Size();

			double height = double.IsPositiveInfinity(availableSize.Height) ? 0.0 : availableSize.Height;
			double trackHeight = (height / TrackCount);


			foreach(UIElement element in Children.Cast<UIElement>().Where(element => element != null))
			{
				long startTime = (long)element.GetValue(MediaStartTimeProperty);
				long duration = (long)element.GetValue(MediaDurationProperty);

				double locationOffset = startTime * PixelsPerFrame;
				double widthInPixels = duration * PixelsPerFrame;

				if(element is FrameworkElement)
				{
					widthInPixels = Math.Max(((FrameworkElement)element).MinWidth, widthInPixels);
				}
				element.Measure(new Size(widthInPixels, trackHeight));

				desiredSize.Width = Math.Max(desiredSize.Width, locationOffset + widthInPixels);
			}

			desiredSize.Height = Math.Max(desiredSize.Height, height);
			return desiredSize;
		}

		/// <summary>
		/// Row index 0 is at the bottom: height 120 and TrackCount 3 give 40-pixel rows, so index 0
		/// spans 80 to 120 and index 2 spans 0 to 40.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			double trackHeight = (finalSize.Height /TrackCount);

			foreach(UIElement element in Children)
			{
				long startTime = (long)element.GetValue(MediaStartTimeProperty);
				long duration = (long)element.GetValue(MediaDurationProperty);
				long trackIndex = (long)element.GetValue(MediaTrackIndexProperty);

					double left = (startTime) * PixelsPerFrame;
					double top = finalSize.Height - (trackIndex * trackHeight + trackHeight);
					// The arranged width comes from the duration alone; the MinWidth applied in
					// measure is not applied here.
					double width = duration*PixelsPerFrame;

				element.Arrange(new Rect(left, top, width, trackHeight));
			}

			return finalSize;
		}
	}
}
