using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorUI.TimelineUI;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// After a zoom, this scrolls the timeline's ScrollViewer so the playhead stays in view and is
    /// centred where possible.
    /// </summary>
    public class CenterZoomOnPlayheadBehavior : Behavior<FrameworkElement>
    {
        #region Attached Properties

        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(SelectionPlayhead), typeof(CenterZoomOnPlayheadBehavior), new PropertyMetadata());

        public SelectionPlayhead Target
        {
            get { return (SelectionPlayhead)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(CenterZoomOnPlayheadBehavior), new PropertyMetadata(0D, OnPixelsPerFrameChanged));

        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        static void OnPixelsPerFrameChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Values are boxed, so == compares references here and rarely treats equal values as
            // unchanged. Repeating the centring is harmless, though.
            if (e.NewValue == e.OldValue)
                return;

            // Need to delay our centering because the property change event happens *before* the layout is actually updated and our code
            // relies on a delta to center the playhead.

            ((CenterZoomOnPlayheadBehavior)sender)._pixelsPerFrameChanged = true;
        }

        public static readonly DependencyProperty ShouldZoomCenterOnPlayheadProperty = DependencyProperty.Register("ShouldZoomCenterOnPlayhead", typeof(bool), typeof(CenterZoomOnPlayheadBehavior), new PropertyMetadata(true, OnShouldZoomCenterOnPlayheadChanged));

        public bool ShouldZoomCenterOnPlayhead
        {
            get { return (bool)GetValue(ShouldZoomCenterOnPlayheadProperty); }
            set { SetValue(ShouldZoomCenterOnPlayheadProperty, value); }
        }

        /// <summary>
        /// Setting the property to false suppresses only the next zoom's centring. OnLayoutUpdated
        /// then resets the flag to true.
        /// </summary>
        static void OnShouldZoomCenterOnPlayheadChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // After the first time, assume if asked to change, we don't want to center anymore!

            if ((bool)e.NewValue == false)
                ((CenterZoomOnPlayheadBehavior)sender)._shouldZoomCenterOnPlayhead = false;
        }

        #endregion Attached Properties

        private FrameworkElement _attachedElement;
        private bool _pixelsPerFrameChanged;
        private bool _shouldZoomCenterOnPlayhead = true;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.LayoutUpdated += OnLayoutUpdated;
        }

        TimelineViewModel TimelineVM
        {
            get { return _attachedElement.DataContext as TimelineViewModel; }
        }

        /// <summary>
        /// Runs on every layout pass, so the early return keeps its cost low. The flag is cleared
        /// before any scroll so the scroll's own layout pass does not centre again.
        /// </summary>
        private void OnLayoutUpdated(object sender, System.EventArgs e)
        {
            // Only do the centering when we detect a pixel-per-frame change (zoom steps) and we have a selection playhead.

            if (!_pixelsPerFrameChanged || Target == null)
                return;

            _pixelsPerFrameChanged = false;

            if (!_shouldZoomCenterOnPlayhead)
            {
                _shouldZoomCenterOnPlayhead = true;
                return;
            }

            var scrubber = _attachedElement.FindVisualAncestor<ScrollViewer>();
            if (scrubber == null || TimelineVM == null) return;
            var dx = Canvas.GetLeft(Target.PlayheadThumb);

            // The timeline width is the duration in frames times the pixels per frame. For
            // example, 1000 frames at 2 px gives 2000 px.
            var timelineWidth = TimelineVM.Duration * PixelsPerFrame;

            if (dx > timelineWidth)
            {
                // (PlayheadDistanceFromTimelineStart) - (VisualWidthOfTimelineScrubber) + (SpaceOfTimelineKeptPastStartOfPlayhead)
                scrubber.ScrollToHorizontalOffset((dx) - (((ScrollViewer)scrubber).ActualWidth) + (TimelineVM.PixelsAtEndOfTimeline));
            }
            else
            {
                var scrubberActualWidth = (scrubber).ActualWidth - Target.PlayheadThumb.ActualWidth;
                // Subtracting the thumb width keeps the thumb itself inside the visible half. For
                // example, with an 800 px viewer and a 10 px thumb, the midpoint is 395.
                var isInLastHalf= dx > (scrubberActualWidth/2);

                // Is dx in the second half of the whole timeline?  If so, shift the scrollviewer so that the playhead
                // is positioned as far away from zero as possible, while still being centered the best.

                if (isInLastHalf)
                {
                    // For example, dx=1000 with a half-width of 395 scrolls to 605, which puts the
                    // playhead at the centre.
                    scrubber.ScrollToHorizontalOffset(dx - (scrubberActualWidth / 2));
                    return;
                }

                scrubber.ScrollToHorizontalOffset(0);
            }
        }
    }
}
