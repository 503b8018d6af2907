/*
 * Turns horizontal drags of a Thumb on a timeline media clip into clip speed changes at the edge
 * chosen by TrimPosition. DragStarted selects the clip and opens a speed-modifying session and a
 * snap context on the view model. It also records two values: the pointer position over the
 * enclosing Timeline, which serves as an anchor, and the clip duration. Each DragDelta converts
 * the pointer's offset from that anchor into frames, lets a snap point replace it, and passes it
 * to ModifyClipSpeed. DragCompleted ends the session and the snapping. The anchor moves only when
 * the clip duration changes or the parent ScrollViewer scrolls horizontally.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Microsoft.Expression.Interactivity;

using ObsaDex.SelnozoStudio.ExtensionMethods;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI.AttachedBehaviors;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class TimelineMediaClipSpeedModifier : Behavior<Thumb>
    {
        public TrimPosition TrimPosition
        {
            get { return (TrimPosition)GetValue(TrimPositionProperty); }
            set { SetValue(TrimPositionProperty, value); }
        }
        /// <summary>
        /// Selects which clip edge this thumb modifies; Start unless set.
        /// </summary>
        public static readonly DependencyProperty TrimPositionProperty =
            DependencyProperty.Register("TrimPosition", typeof(TrimPosition), typeof(TimelineMediaClipSpeedModifier), new PropertyMetadata(TrimPosition.Start));

        private Thumb _attachedElement;
        private ScrollViewer _parentScrollViewer;
        private Visual _timelineVisual;
        /// <summary>
        /// Anchor for measuring the drag, in TimelineVisual coordinates; it is never reset to the
        /// current pointer position during a drag.
        /// </summary>
        private Point _prevMousePosition = new Point();
        /// <summary>
        /// Duration seen at the previous DragDelta, used to detect that a speed change has altered
        /// the clip length.
        /// </summary>
        private long _prevClipDuration;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.DragStarted += DragStarted;
            _attachedElement.DragCompleted += DragCompleted;
            _attachedElement.DragDelta += DragDelta;
        }

        /// <summary>
        /// Finds the enclosing Timeline lazily and caches it; a null result is not cached, so the
        /// search repeats until a Timeline is found.
        /// </summary>
        private Visual TimelineVisual
        {
            get
            {
                if (_timelineVisual != null)
                {
                    return _timelineVisual;
                }
                _timelineVisual = _attachedElement.FindVisualAncestor<Timeline.Timeline>();
                return _timelineVisual;
            }
        }

        /// <summary>
        /// Read from DataContext on every access, so it is null whenever the context is not a
        /// MediaViewModelBase; DragDelta and DragCompleted return early in that case.
        /// </summary>
        private MediaViewModelBase MediaVM
        {
            get { return AssociatedObject.DataContext as MediaViewModelBase; }
        }

        private void DragStarted(object sender, DragStartedEventArgs e)
        {
            _parentScrollViewer = AssociatedObject.FindVisualAncestor<ScrollViewer>();
            if (_parentScrollViewer != null)
            {
                // handledEventsToo is true, so scroll changes arrive even when another handler has
                // marked them handled.
                _parentScrollViewer.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged), true);
            }

            MediaVM.SetIsSelected(true);
            MediaVM.StartModifyingClipSpeed(TrimPosition);

            // The initial snap time is the clip's global start, or its start plus duration when
            // the End edge is dragged.
            MediaVM.SnaplineManager.PrepareDragContext(new SnapDragContext
            {
                DragContextType = TrimPosition == TrimPosition.Start ? SnapDragContextType.TrimMediaStartEdge : SnapDragContextType.TrimMediaEndEdge,
                ObjectId = MediaVM.MediaId,
                TrackId = MediaVM.TrackId,
                InitialTime = MediaVM.GlobalStartTime + (TrimPosition == TrimPosition.End ? MediaVM.Duration : 0)
            });

            _prevMousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            _prevClipDuration = MediaVM.Duration;
        }

        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (MediaVM == null)
            {
                return;
            }
            
            MediaVM.EndModifyingClipSpeed(TrimPosition);
            MediaVM.SnaplineManager.FinishSnappedDragging();
            
            if (_parentScrollViewer != null)
            {
                // A new delegate for the same method and target compares equal, so this call
                // removes the handler added in DragStarted.
                _parentScrollViewer.RemoveHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged));
            }
        }

        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (MediaVM == null)
            {
                return;
            }

            // the media duration could change during the drag, so adjust the previous mouse position
            if (MediaVM.Duration != _prevClipDuration)
            {
                // Converts the frame change to pixels. For example, a clip that becomes 10 frames
                // longer at 2 pixels per frame moves a Start anchor 20 px left and an End anchor
                // 20 px right.
                if (TrimPosition == TrimPosition.Start)
                {
                    _prevMousePosition.X -= (MediaVM.Duration - _prevClipDuration) * MediaVM.PixelsPerFrameProvider.PixelsPerFrame;
                }
                else
                {
                    _prevMousePosition.X += (MediaVM.Duration - _prevClipDuration) * MediaVM.PixelsPerFrameProvider.PixelsPerFrame;
                }

                _prevClipDuration = MediaVM.Duration;
            }

            var currentMousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            // Convert.ToInt64 rounds to the nearest value, with ties going to even: at 2 pixels
            // per frame, 13 px is 6.5 and becomes 6 frames, and 15 px is 7.5 and becomes 8.
            long currentDragDelta = Convert.ToInt64((currentMousePosition.X - _prevMousePosition.X) / MediaVM.PixelsPerFrameProvider.PixelsPerFrame);

            // Snapping is considered only while the dragged edge is visible: a non-negative
            // visible start for Start, or the end inside the parent mixer's visible range for End.
            bool isSnappingAllowed = TrimPosition == TrimPosition.Start ? MediaVM.VisibleStartTime >= 0 : MediaVM.IsMediaEndInVisibleRange(MediaVM.ParentMixerId);

            if (isSnappingAllowed)
            {
                var atDragPoint = MediaVM.GlobalStartTime + (TrimPosition == TrimPosition.End ? MediaVM.Duration : 0);
                var newSnapContext = MediaVM.SnaplineManager.GetDragSnapPointsAtTime(atDragPoint);
                if (newSnapContext != null)
                {
                    // A zero snap offset returns without any change; a nonzero offset replaces the
                    // pointer delta.
                    if (newSnapContext.Value.Offset == 0)
                    {
                        return;
                    }

                    currentDragDelta = newSnapContext.Value.Offset;
                }
            }
            else
            {
                MediaVM.SnaplineManager.ClearSnaplines();
            }

            if (TrimPosition == TrimPosition.Start)
            {
                MediaVM.ModifyClipSpeed(currentDragDelta, TrimPosition.Start);
            }
            else
            {
                // The End edge receives the negated delta, so a rightward drag gives
                // ModifyClipSpeed a positive value for Start and a negative one for End.
                MediaVM.ModifyClipSpeed(-currentDragDelta, TrimPosition.End);
            }
        }

        /// <summary>
        /// The anchor moves opposite to the scroll: scrolling 30 px right moves it 30 px left,
        /// which adds 30 px to the next delta.
        /// </summary>
        private void ParentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            _prevMousePosition.X -= e.HorizontalChange;
        }
    }
}
