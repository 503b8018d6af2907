/*
 * Lets the user drag a quiz or marker icon along the timeline by moving its Thumb, turning
 * horizontal mouse travel into a frame time on the element's IDraggableParameter data context.
 * DragStarted begins the drag on the view model, prepares the timeline's snapline manager and
 * records matching mouse and item positions. Each DragDelta turns the pointer's travel from that
 * reference into frames, applies snapping and calls Drag. DragCompleted ends the drag and finishes
 * snapping. Parent scrolling shifts the reference, and a double click makes the gesture select the
 * item instead of dragging it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;
using System.Windows.Media;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;
using ObsaDex.SelnozoStudio.ExtensionMethods;
using Point = System.Windows.Point;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// This will move a quiz marker, or a marker, to a new position in time when a drag operation is performed.
    /// </summary>
    internal class QuizMover : Behavior<Thumb>
    {
        /// <summary>
        /// Passed to StartDrag when each drag begins. It is a plain property, not a dependency
        /// property, so it can't be a binding target.
        /// </summary>
        public bool IsDraggingInTray { get; set; }
        public static readonly DependencyProperty PixelsPerFrameProperty =
            DependencyProperty.Register("PixelsPerFrame", typeof(double), typeof(QuizMover),
                new FrameworkPropertyMetadata(1.0));

        /// <summary>
        /// Width in pixels of one frame, used to convert mouse travel to frames and frames back to
        /// pixels. With the default of 1.0, each pixel is one frame.
        /// </summary>
        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        protected Thumb _attachedElement;
        private ScrollViewer _parentScrollViewer;
        private Visual _timelineVisual;

        /// <summary>
        /// This happens when the behavior is attached to a quiz marker, after xaml has loaded.
        /// </summary>
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            // Pick up the event notifications from the Thumb (associated object) indicating that the user is dragging the quiz icon.
            _attachedElement.DragStarted += AttachedElementDragStarted;
            _attachedElement.DragDelta += AttachedElementDragDelta;
            _attachedElement.DragCompleted += AttachedElementDragCompleted;
            _attachedElement.MouseDoubleClick += AttachedElementDoubleClick;
            _attachedElement.MouseRightButtonDown += AttachedElementRightButtonDown;
        }

        /// <summary>
        /// Mouse X in timeline coordinates that matches the item's current time. Each delta
        /// measures the pointer against this value.
        /// </summary>
        private Point _prevMousePosition = new Point();

        /// <summary>
        /// Found by walking up the visual tree on first use and then cached.
        /// </summary>
        private Visual TimelineVisual
        {
            get
            {
                if (_timelineVisual != null)
                {
                    return _timelineVisual;
                }

                // quizzes are part of the timeline
                _timelineVisual = _attachedElement.FindVisualAncestor<Timeline.Timeline>();
                return _timelineVisual;
            }
        }

        private IDraggableParameter QuizVM
        {
            get
            {
                return _attachedElement.DataContext as IDraggableParameter;
            }
        }

        private SnaplineManager _snaplineManager;
        private long _prevQuizPosition;
        private bool _doubleClickOccurred;

        /// <summary>
        /// Taken from the Timeline ancestor's TimelineViewModel and cached. If either is missing,
        /// the field stays null and the lookup runs again on the next access.
        /// </summary>
        private SnaplineManager SnaplineManager
        {
            get
            {
                if(_snaplineManager == null)
                {
                    var timeline = _attachedElement.FindVisualAncestor<Timeline.Timeline>();
                    var timelineViewModel = timeline != null ? timeline.DataContext as TimelineViewModel : null;
                    _snaplineManager = timelineViewModel != null ? timelineViewModel.SnaplineManager : null;
                }
                return _snaplineManager;
            }
        }

        protected virtual void AttachedElementDragStarted(object sender, DragStartedEventArgs e)
        {
            // A double click sets this flag. The gesture then never calls StartDrag, and
            // DragCompleted clears the flag again.
            if(_doubleClickOccurred)
                return;
            
            QuizVM.StartDrag(IsDraggingInTray);
            SnaplineManager.PrepareDragContext(
                new EditorDataTypes.SnapDragContext
                    {
                        DragContextType = QuizVM.DragContextType, 
                        ObjectId = QuizVM.ParameterId,
                        InitialTime = QuizVM.GlobalTime
                    });
            // Both starting values are taken together, so the first delta measures mouse travel
            // from the point that matches the item's starting time.
            _prevMousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            _prevQuizPosition = QuizVM.GlobalTime;
            _parentScrollViewer = _attachedElement.FindVisualAncestor<ScrollViewer>();
            if (_parentScrollViewer != null)
            {
                // Registered with handledEventsToo so scroll offsets are followed even if another
                // handler marks the event handled. DragCompleted removes it again.
                _parentScrollViewer.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged), true);
            }
        }


        protected virtual void AttachedElementDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (QuizVM == null || _doubleClickOccurred)
                return;
            // check to see if somebody moved the quiz under the mouse (like a snap)
            // this will cause us to get out of sync with the mouse we we should update
            //our mouse position based on where we are now
            if(QuizVM.GlobalTime != _prevQuizPosition)
            {
                // If something else moved the item, such as a snap, the reference shifts by the
                // same distance in pixels, so the next delta does not undo the move. For example,
                // a jump of 3 frames at 4 pixels per frame adds 12 to X.
                _prevMousePosition.X += (QuizVM.GlobalTime - _prevQuizPosition)*PixelsPerFrame;
                _prevQuizPosition = QuizVM.GlobalTime;
            }
            var mousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            // For example, with the pointer at X 130, the reference at 100 and 10 pixels per
            // frame, the delta is 3 frames, so the target is the unadjusted parametric time plus
            // 3.
            var frameDelta = System.Math.Round((mousePosition.X - _prevMousePosition.X)/PixelsPerFrame);
            long rawQuizTime = (long)System.Math.Round(QuizVM.ParametricTimeNoAdjust + frameDelta);

            if(QuizVM.IsInVisibleRange)
            {
                // Snapping is checked at the item's current time, not at the new target. A zero
                // offset ends this delta without calling Drag, leaving the item where it is. Any
                // other offset replaces the mouse-based target with the unadjusted time plus that
                // offset.
                var snapResult = SnaplineManager.GetDragSnapPointsAtTime(QuizVM.GlobalTime);
                if (snapResult != null)
                {
                    if (snapResult.Value.Offset == 0)
                        return;
                    rawQuizTime = QuizVM.ParametricTimeNoAdjust + snapResult.Value.Offset;
                }
            }
            else
            {
                // Outside the visible range, snaplines are cleared and the mouse-based time is
                // used as it is.
                SnaplineManager.ClearSnaplines();
                
            }
            QuizVM.Drag(rawQuizTime);
            
        }

        protected virtual void AttachedElementDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // EndDrag is skipped when the double-click flag is set, matching the early return in
            // DragStarted.
            if (QuizVM != null && !_doubleClickOccurred)
            {
                QuizVM.EndDrag();
            }
            if(_parentScrollViewer != null)
            {
                _parentScrollViewer.RemoveHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged));
            }

            SnaplineManager.FinishSnappedDragging();
            // Clearing the flag here lets the next press start a normal drag.
            _doubleClickOccurred = false;
        }

        private void ParentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Scrolling right by 50 pixels lowers the reference by 50. The pointer, which has not
            // moved, then counts as 50 pixels of travel, so the item follows the content that is
            // under it.
            _prevMousePosition.X -= e.HorizontalChange;
        }

        private void AttachedElementDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _doubleClickOccurred = true;
            QuizVM.SetIsSelected(true, true);
        }

        private void AttachedElementRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (QuizVM == null)
            {
                return;
            }

            // A right click on an unselected item selects it, passing whether the
            // multiple-selection key is held. An item that is already selected is left as it is,
            // so an existing selection of several items stays.
            if (!QuizVM.IsSelected)
            {
                QuizVM.SetIsSelected(true, Util.IsMultipleSelectionKeyDown());
            }
        }
    }
}
