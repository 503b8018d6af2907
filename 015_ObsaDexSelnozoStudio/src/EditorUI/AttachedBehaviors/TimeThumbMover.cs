/*
 * Turns a Thumb's drag into whole-frame time moves on the item in its DataContext. DragStarted
 * checks that item, starts the matching drag on it and stores two closures: each DragDelta
 * converts the horizontal change to frames and calls the first, and DragCompleted calls the second
 * and then clears both. A caption is tried first, then a duration keyframe when an edge flag is
 * set, then any keyframe. If none of these match, the drag does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Moves a caption, or a zoom or cursor keyframe, in time as its thumb is dragged; with
    /// IsLeftEdge or IsRightEdge set it drags that edge of the keyframe's duration instead. Each
    /// delta is the thumb's distance from the mouse, which moves with the dragged time, in whole
    /// frames.
    /// </summary>
    public class TimeThumbMover : Behavior<Thumb>
    {
        public static readonly DependencyProperty PixelsPerFrameProperty =
            DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(TimeThumbMover),
                new FrameworkPropertyMetadata(1.0));

        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        public bool IsLeftEdge { get; set; }
        public bool IsRightEdge { get; set; }

        /// <summary>
        /// Both closures are non-null only between a DragStarted that matched one of the cases and
        /// the following DragCompleted.
        /// </summary>
        private Action<long> _drag;
        private Action _endDrag;

        protected override void OnAttached()
        {
            AssociatedObject.DragStarted += AttachedElementDragStarted;
            AssociatedObject.DragDelta += AttachedElementDragDelta;
            AssociatedObject.DragCompleted += AttachedElementDragCompleted;
        }

        private void AttachedElementDragStarted(object sender, DragStartedEventArgs e)
        {
            var caption = AssociatedObject.DataContext as CaptionViewModel;
            var keyframe = AssociatedObject.DataContext as KeyframeViewModel;
            var duration = keyframe as DurationKeyframeViewModel;
            if (caption != null)
            {
                caption.CaptionManager.StartDrag(caption);
                _drag = frames => caption.CaptionManager.UpdateDrag(caption, caption.Time + frames);
                _endDrag = () => caption.CaptionManager.EndDrag(caption);
            }
            else if (duration != null && (IsLeftEdge || IsRightEdge))
            {
                // The modifier takes stored times, without the transition adjustment.
                duration.StartDurationDrag(IsRightEdge);
                // The frame count is turned into an absolute stored frame for the dragged edge.
                // Example: KeyframeTimeNoAdjust 100, LeadInDuration 20 and a 5-frame delta give 5
                // + 100 − 20 = 85 for the left edge and 5 + 100 = 105 for the right edge.
                _drag = frames => duration.DurationDrag(frames + duration.KeyframeTimeNoAdjust - (IsRightEdge ? 0 : duration.LeadInDuration), IsRightEdge);
                _endDrag = duration.EndDurationDrag;
            }
            else if (keyframe != null)
            {
                keyframe.StartDrag();
                _drag = frames => keyframe.Drag((long)keyframe.KeyframeTime + frames);
                _endDrag = () => keyframe.EndDrag();
            }
        }

        private void AttachedElementDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_drag != null)
            {
                // Rounds to the nearest frame. With PixelsPerFrame 4, a 10-pixel change is 2.5,
                // and Math.Round rounds halves to even, giving 2 frames.
                _drag((long)Math.Round(e.HorizontalChange / PixelsPerFrame));
            }
        }

        private void AttachedElementDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_endDrag != null)
            {
                _endDrag();
            }
            // Cleared so that a delta arriving without a new DragStarted calls nothing.
            _drag = null;
            _endDrag = null;
        }
    }
}
