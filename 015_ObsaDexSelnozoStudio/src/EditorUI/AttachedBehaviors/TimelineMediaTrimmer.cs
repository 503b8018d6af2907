/*
 * Trims a media clip's start or end edge as a Thumb is dragged. Drag start selects the clip,
 * prepares a snap context for that edge, starts the trim, and records a reference pointer X and
 * the clip's duration. Each delta converts the pointer's horizontal distance from the reference
 * into frames, possibly replaces it with a snap offset, and trims by that amount. The reference X
 * follows the moving edge and horizontal scrolling of the enclosing ScrollViewer, whose handler is
 * attached only for the drag.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using Microsoft.Expression.Interactivity;
    using ObsaDex.SelnozoStudio.Editor;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorUI.Timeline;
    using ObsaDex.SelnozoStudio.ExtensionMethods;

    public class TimelineMediaTrimmer : Behavior<Thumb>
    {
        /// <summary>
        /// Which edge is trimmed; it picks the snap context type, the edge time used for snapping,
        /// and the sign of each trim.
        /// </summary>
        public TrimPosition TrimPosition { get; set; }
        protected override void OnAttached()
        {

            _attachedElement = AssociatedObject;
            _attachedElement.DragStarted += DragStarted;
            _attachedElement.DragCompleted += DragCompleted;
            _attachedElement.DragDelta += DragDelta;
            _attachedElement.MouseRightButtonDown += AssociatedObjectMouseRightButtonDown;
        }


        private void ParentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Shifts the reference point by the scrolled amount, so scrolling is not read as
            // pointer movement; a scroll change of 30 moves it 30 pixels left.
            _prevMousePosition.X -= e.HorizontalChange;
        }

        #region Private Members

        private ScrollViewer _parentScrollViewer;
        Thumb _attachedElement;

        private Visual TimelineVisual
        {
            get
            {
                if (_timelineVisual != null)
                {
                    return _timelineVisual;
                }
                // Found on first use and cached for the behavior's lifetime.
                _timelineVisual = _attachedElement.FindVisualAncestor<EditorUI.Timeline.Timeline>();
                return _timelineVisual;
            }
        }
        private Visual _timelineVisual;

        private long _prevClipDuration;

        private Point _prevMousePosition;

        private MediaViewModelBase MediaVM
        {
            get { return base.AssociatedObject.DataContext as MediaViewModelBase; }
        }

        private SnaplineManager SnaplineManager
        {
            get
            {
                if (_snaplineManager == null)
                {
                    // Cached once a non-null manager is found, and then kept even if the
                    // DataContext changes.
                    _snaplineManager = MediaVM == null ? null : MediaVM.SnaplineManager;
                }

                return _snaplineManager;
            }
        }
        private SnaplineManager _snaplineManager;

        #region Mouse Event Handlers

        void AssociatedObjectMouseRightButtonDown(object sender, MouseButtonEventArgs args)
        {
            if (MediaVM == null)
            {
                return;
            }

            if (MediaVM.IsSelected == false)
            {
                MediaVM.SetIsSelected(true);
            }
        }

        #endregion
        #region Drag Handlers

        private void DragStarted(object sender, DragStartedEventArgs e)
        {
            _parentScrollViewer = _attachedElement.FindVisualAncestor<ScrollViewer>();
            if (_parentScrollViewer != null)
            {
                // Registered with handledEventsToo set to true, so scroll changes already handled
                // elsewhere still adjust the reference point.
                _parentScrollViewer.AddHandler(ScrollViewer.ScrollChangedEvent,
                    new ScrollChangedEventHandler(ParentScrollChanged), true);
            }

            MediaVM.SetIsSelected(true);

            SnaplineManager.PrepareDragContext(new SnapDragContext
            {
                DragContextType = (TrimPosition == TrimPosition.Start)
                    ? SnapDragContextType.TrimMediaStartEdge
                    : SnapDragContextType.TrimMediaEndEdge,
                ObjectId = MediaVM.MediaId,
                TrackId = MediaVM.TrackId,
                InitialTime = MediaVM.GlobalStartTime + ((TrimPosition == TrimPosition.End) ? MediaVM.Duration : 0),
            });

            MediaVM.StartTrim(TrimPosition);

            // Part of the clip may lie outside its visible range, shown by a nonzero
            // VisibleStartTime or VisibleEndOffset. That hidden amount is trimmed off first,
            // before the pointer reference is taken.
            var offset = (TrimPosition == TrimPosition.Start)
                ? Math.Abs(MediaVM.VisibleStartTime)
                : Math.Abs(MediaVM.VisibleEndOffset);

            if (offset > 0)
            {
                MediaVM.Trim(offset, TrimPosition, false);
            }

            _prevMousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            // Both references are taken after the initial trim, so later deltas measure from the
            // clip's current edge.
            _prevClipDuration = MediaVM.Duration;
        }

        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            SnaplineManager.FinishSnappedDragging();

            if (MediaVM == null)
            {
                return;
            }

            MediaVM.EndTrim(TrimPosition, !e.Canceled);

            if (_parentScrollViewer != null)
            {
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in DragStarted.
                _parentScrollViewer.RemoveHandler(ScrollViewer.ScrollChangedEvent,
                    new ScrollChangedEventHandler(ParentScrollChanged));
            }
        }

        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (MediaVM == null)
            {
                return;
            }

            // NOTE: Before the modifier resizing (i.e. DurationModifier call), the mouse point calculation must be
            // more precise than it is.  Only calculating once before and one after the new modifier
            // does not fix it as expected. The PrevMousePosition.X was calculated based on the 
            // ClipDuration before duration modification occured. The PrevMousePosition.X after
            // the duration modification would be based a duration that was off by 1.  We take
            // the duration after the call to Trim and then figure it out based on that diff amount.

            // Modify the mouse pointer position based on the duration change.  
            // Keep the token point relative to the mouse pointer
            if (MediaVM.Duration != _prevClipDuration)
            {
                if (TrimPosition == TrimPosition.Start)
                {
                    // Example at 10 pixels per frame: if the start trim made the clip 3 frames
                    // longer, the reference moves 30 pixels left to stay on the moved edge.
                    _prevMousePosition.X -=
                        (MediaVM.Duration - _prevClipDuration) * MediaVM.PixelsPerFrameProvider.PixelsPerFrame;
                }
                else
                {
                    _prevMousePosition.X +=
                        (MediaVM.Duration - _prevClipDuration) * MediaVM.PixelsPerFrameProvider.PixelsPerFrame;
                }
                _prevClipDuration = MediaVM.Duration;
            }

            Point mousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            // Frames between the pointer and the reference. For example, pointer 170 and reference
            // 140 at 10 pixels per frame give 3.
            long diff = Convert.ToInt64((mousePosition.X - _prevMousePosition.X) / MediaVM.PixelsPerFrameProvider.PixelsPerFrame);

            bool isMediaEndVisible = TrimPosition == TrimPosition.Start
                ? MediaVM.VisibleStartTime >= 0
                : MediaVM.IsMediaEndInVisibleRange(MediaVM.ParentMixerId);

            if (isMediaEndVisible)
            {
                // Snapping is checked at the edge being trimmed: the clip's start, or start plus
                // duration for the end edge.
                long mediaEndTime = MediaVM.GlobalStartTime + ((TrimPosition == TrimPosition.End) ? MediaVM.Duration : 0);
                var snapContext = SnaplineManager.GetDragSnapPointsAtTime(mediaEndTime);
                if (snapContext.HasValue)
                {
                    // An offset of 0 means the edge already sits on a snap line, so this delta
                    // does nothing.
                    if (snapContext.Value.Offset == 0)
                    {
                        return;
                    }
                    diff = snapContext.Value.Offset;
                }
            }
            else
            {
                // When the edge is not in the visible range, no snapping happens and any shown
                // snap lines are cleared.
                SnaplineManager.ClearSnaplines();
            }

            if (TrimPosition == TrimPosition.Start)
            {
                MediaVM.Trim(diff, TrimPosition.Start, false);
            }
            else
            {
                // The end edge takes the negated delta, so moving the pointer right by 3 frames
                // passes -3.
                MediaVM.Trim(-diff, TrimPosition.End, false);
            }
        }
        #endregion
        #endregion
    }
}
