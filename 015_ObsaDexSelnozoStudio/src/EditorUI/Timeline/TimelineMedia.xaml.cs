/*
 * Two WPF code-behind classes for the timeline editor. TimelineMedia gives its context menu the
 * control's own name scope once loaded, so names declared in the control's markup can be resolved
 * from inside the menu. SelectionPlayheadTimelineRange turns frame-based playhead and selection
 * values into pixel positions, recalculating whenever the scale, playhead or either selection
 * bound changes. Its hit test accepts only points that fall within the selection span.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
	public partial class TimelineMedia : TimelineMediaViewBase
	{
		public TimelineMedia()
		{
			InitializeComponent();
			Loaded += TimelineMediaLoaded;
		}

		private void TimelineMediaLoaded(object sender, RoutedEventArgs e)
		{
			// A context menu sits outside the control's visual tree, so without this it would not
			// see the control's named elements.
			NameScope.SetNameScope(ContextMenu, NameScope.GetNameScope(this));
		}
	}
}

namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
	public partial class SelectionPlayheadTimelineRange : LeftClickPassThroughControl
	{
		/// <summary>
		/// The four frame and scale inputs share the Update callback, so a change to any one
		/// recomputes every pixel output. IsDragging and the three pixel properties have no
		/// callback.
		/// </summary>
		public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(SelectionPlayheadTimelineRange), new FrameworkPropertyMetadata(0.0, Update));
		public static readonly DependencyProperty PlayheadFrameProperty = DependencyProperty.Register("PlayheadFrame", typeof(double), typeof(SelectionPlayheadTimelineRange), new FrameworkPropertyMetadata(0.0, Update));
		public static readonly DependencyProperty SelectionStartProperty = DependencyProperty.Register("SelectionStart", typeof(double), typeof(SelectionPlayheadTimelineRange), new FrameworkPropertyMetadata(0.0, Update));
		public static readonly DependencyProperty SelectionEndProperty = DependencyProperty.Register("SelectionEnd", typeof(double), typeof(SelectionPlayheadTimelineRange), new FrameworkPropertyMetadata(0.0, Update));
		public static readonly DependencyProperty IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeof(SelectionPlayheadTimelineRange), new PropertyMetadata(false));
		/// <summary>
		/// The pixel outputs are written only by UpdateValues, through private setters.
		/// </summary>
		public static readonly DependencyProperty PlayheadPixelXOffsetProperty = DependencyProperty.Register("PlayheadPixelXOffset", typeof(double), typeof(SelectionPlayheadTimelineRange), new PropertyMetadata(0.0));
		public static readonly DependencyProperty SelectionXOffsetProperty = DependencyProperty.Register("SelectionXOffset", typeof(double), typeof(SelectionPlayheadTimelineRange), new PropertyMetadata(0.0));
		public static readonly DependencyProperty SelectionPixelWidthProperty = DependencyProperty.Register("SelectionPixelWidth", typeof(double), typeof(SelectionPlayheadTimelineRange), new PropertyMetadata(0.0));

		public SelectionPlayheadTimelineRange()
		{
			// Accepts a point only when its X lies inside the selection span, with both edges
			// included.
			HitTestPredicate = hitPoint => (SelectionXOffset <= hitPoint.X) && (hitPoint.X <= (SelectionXOffset + SelectionPixelWidth));
			InitializeComponent();
		}

		public double PixelsPerFrame
		{
			get { return (double) GetValue(PixelsPerFrameProperty); }
			set { SetValue(PixelsPerFrameProperty, value); }
		}

		public double PlayheadFrame
		{
			get { return (double) GetValue(PlayheadFrameProperty); }
			set { SetValue(PlayheadFrameProperty, value); }
		}

		public double SelectionStart
		{
			get { return (double) GetValue(SelectionStartProperty); }
			set { SetValue(SelectionStartProperty, value); }
		}

		public double SelectionEnd
		{
			get { return (double) GetValue(SelectionEndProperty); }
			set { SetValue(SelectionEndProperty, value); }
		}

		private static void Update(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((SelectionPlayheadTimelineRange) d).UpdateValues();
		}

		private void UpdateValues()
		{
			// The bounds may come in either order; Min and Max below put the left edge first.
			// Example: at 2 pixels per frame, a start of 10 and an end of 4 give 20 and 8, so the
			// offset is 8 and the width is 12.
			double selectionStartXOffset = PixelsPerFrame * SelectionStart;
			double selectionEndXOffset = PixelsPerFrame * SelectionEnd;

			PlayheadPixelXOffset = (PixelsPerFrame * PlayheadFrame);
			SelectionXOffset = Math.Min(selectionStartXOffset, selectionEndXOffset);
			SelectionPixelWidth = Math.Max(selectionStartXOffset, selectionEndXOffset) - SelectionXOffset;
			// The check compares frames, not pixels. A single-frame selection stays 0 wide, while
			// the 12 wide example grows to 13.
			if (SelectionStart != SelectionEnd)
			{
				SelectionPixelWidth += 1;
			}
		}

		public bool IsDragging
		{
			get { return (bool) GetValue(IsDraggingProperty); }
			set { SetValue(IsDraggingProperty, value); }
		}

		public double PlayheadPixelXOffset
		{
			get { return (double) GetValue(PlayheadPixelXOffsetProperty); }
			private set { SetValue(PlayheadPixelXOffsetProperty, value); }
		}

		public double SelectionXOffset
		{
			get { return (double) GetValue(SelectionXOffsetProperty); }
			private set { SetValue(SelectionXOffsetProperty, value); }
		}

		public double SelectionPixelWidth
		{
			get { return (double) GetValue(SelectionPixelWidthProperty); }
			private set { SetValue(SelectionPixelWidthProperty, value); }
		}
	}
}
