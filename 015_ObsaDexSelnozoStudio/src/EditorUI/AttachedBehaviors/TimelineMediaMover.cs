/*
 * Drives moving a media clip along and between timeline tracks by dragging a Thumb. Drag start
 * stores a DragParameter under this instance's Guid in the shared DragParameterManager, records
 * the grab point and asks the clip's MediaDragger to start. Each drag delta freezes the pointer
 * position, asks MediaMoverTargetCalculator what lies under it, converts pixel X to a frame start
 * time, optionally snaps it, and calls UpdateDrag. Drag completion ends the drag, removes the
 * parameter and closes group drop zones. When the Thumb loads while the first shared parameter is
 * dragging its view model, Loaded adopts that parameter and re-captures the mouse so the drag
 * continues.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    using System;
    using System.CodeDom;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Microsoft.Expression.Interactivity;
    using ObsaDex.SelnozoStudio.Editor;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;
    using ObsaDex.SelnozoStudio.EditorUI.Timeline;
    using ObsaDex.SelnozoStudio.ExtensionMethods;

    public class TimelineMediaMover : Behavior<Thumb>
    {
        #region Static Public Members

        /// <summary>
        /// Attached flag with a default of true, read and written through GetIsMoveTarget and
        /// SetIsMoveTarget.
        /// </summary>
        public static readonly DependencyProperty IsMoveTargetProperty =
            DependencyProperty.RegisterAttached(
                "IsMoveTarget",
                typeof(bool),
                typeof(TimelineMediaMover),
                new PropertyMetadata(true));

        /// <summary>
        /// Drag start searches the visual ancestors for the first element with this flag set to
        /// true and uses it as the coordinate space for pointer positions and heights.
        /// </summary>
        public static readonly DependencyProperty IsTimelineHostProperty =
            DependencyProperty.RegisterAttached(
                 "IsTimelineHost",
                 typeof(bool),
                 typeof(TimelineMediaMover),
                 new FrameworkPropertyMetadata(false));

        #endregion

        #region Locals

        /// <summary>
        /// Assigned on each drag start, so MousePosition and MouseOffsetFromBottom are only usable
        /// after DragStarted has run.
        /// </summary>
        private FrameworkElement _timelineHost;

        #endregion

        #region Constructors

        public TimelineMediaMover()
        {
            // Each instance gets its own key, so its entry in the shared drag parameter dictionary
            // does not collide with other movers.
            _id = Guid.NewGuid();
        }

        #endregion

        #region Implementation of IAttachedObject

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.DragStarted += AttachedElementDragStarted;
            _attachedElement.DragDelta += AttachedElementDragDelta;
            _attachedElement.DragCompleted += AttachedElementDragCompleted;
            _attachedElement.Loaded += AttachedElementLoaded;
            _attachedElement.MouseRightButtonDown += AttachedElementRightButtonDown;
            _attachedElement.MouseDoubleClick += AttachedElementDoubleClick;
        }

        #endregion

        #region Private Members

        private MediaViewModelBase MediaVMBase
        {
            // Uses `as`, so this is null when the DataContext is not a MediaViewModelBase; the
            // handlers test for null and return early.
            get { return _attachedElement.DataContext as MediaViewModelBase; }
        }

        private double MouseOffsetFromBottom
        {
            // Pixels from the pointer to the host's bottom edge, for example a host 300 high with
            // pointer Y 120 gives 180. The Y already includes GroupVerticalDragOffset.
            get { return _timelineHost.ActualHeight - MousePosition.Y; }
        }

        private IMediaListHost RootMedialistHost
        {
            get { return _timelineHost.DataContext as IMediaListHost; }
        }

        /// <summary>
        /// Builds a fresh calculator on each call from the current pointer time and height offset,
        /// and returns the track, media list host and collapsed groups under the pointer.
        /// </summary>
        private MediaMoverTargetCalculator.TargetInfo GetUnderMouseInfo()
        {
            var targetCalculator = new MediaMoverTargetCalculator(
                 RootMedialistHost,
                 MediaVMBase.MediaProvider,
                 MediaVMBase,
                 GlobalTimeOfMouse,
                 MouseOffsetFromBottom,
                 _timelineHost.ActualHeight);

            return targetCalculator.GetTargetInfo();
        }

        private Point MousePosition
        {
            get
            {
                // While frozen, the cached point is returned so that every read inside one
                // DragDelta sees the same position.
                if (!_isMousePositionFrozen)
                {
                    SaveMousePosition();
                }
                return _mousePosition;
            }
        }

        private void SaveMousePosition()
        {
            var paramDict = DragParameterManager.Instance.DragParameterDictionary;

            _mousePosition = NativeMethods.GetMousePosition(_timelineHost);
            // Requires an entry under _id, which exists only between DragStarted and
            // DragCompleted. The group offset shifts Y so targeting acts as if the grab were on
            // the clip's lowest track band.
            _mousePosition.Y += paramDict[_id].GroupVerticalDragOffset;
        }

        /// <summary>
        /// This functions freezes the current set of mouse positions
        /// used in most of the calculations occurring in the drag delta
        /// method.  Essential when calling reentrant code during drag
        /// delta not to use any updated mouse position values during
        /// the reentrant code.  To unfreeze the positions call
        /// UnFreezeMousePosition.
        /// </summary>
        private void FreezeMousePosition()
        {
            SaveMousePosition();
            // The position is saved before the flag is set, because once the flag is set
            // MousePosition stops refreshing.
            _isMousePositionFrozen = true;
        }

        /// <summary>
        /// This function resumes updating of the mouse coordinates
        /// after a call to FreezeMousePosition has been made.
        /// </summary>
        private void UnFreezeMousePosition()
        {
            _isMousePositionFrozen = false;
        }

        private long GlobalTimeOfMouse
        {
            // Converts pixels to a frame index, and Convert.ToInt64 rounds to the nearest frame.
            // For example, X 253 at 10 pixels per frame gives 25.
            get { return Convert.ToInt64(MousePosition.X / MediaVMBase.PixelsPerFrameProvider.PixelsPerFrame); }
        }

        /// <summary>
        /// Keeps at most one collapsed group's drop zone open: the one under the pointer. A
        /// non-editable group returns early and leaves any previous zone and
        /// _lastCollapsedGroupUnderMouse unchanged. A null argument closes the last zone and
        /// forgets it.
        /// </summary>
        private void UpdateCollapsedGroupDropZones(GroupViewModel collapsedGroupUnderMouse)
        {
            if (collapsedGroupUnderMouse != null)
            {
                // Never show the drop zone for non-editable groups
                if (collapsedGroupUnderMouse.IsNotEditable)
                {
                    return;
                }

                // If the last one ~= us then hide it and fall through to turn on drop zone for this one.
                if (_lastCollapsedGroupUnderMouse != null &&
                    !ReferenceEquals(collapsedGroupUnderMouse, _lastCollapsedGroupUnderMouse))
                {
                    if (_lastCollapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen)
                    {
                        _lastCollapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen = false;
                    }
                }

                if (!collapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen)
                {
                    collapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen = true;
                }

                _lastCollapsedGroupUnderMouse = collapsedGroupUnderMouse;
            }
            else
            {
                if (_lastCollapsedGroupUnderMouse != null)
                {
                    if (_lastCollapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen)
                    {
                        _lastCollapsedGroupUnderMouse.IsCollapsedGroupDropZoneOpen = false;
                    }
                    _lastCollapsedGroupUnderMouse = null;
                }
            }
        }

        /// <summary>
        /// Same bookkeeping for the open-group timer. It starts the timer of the group whose drop
        /// zone is under the pointer and cancels the previous group's timer when the pointer moves
        /// to another group or to none. There is no editability check here.
        /// </summary>
        private void UpdateCollapsedGroupTimers(GroupViewModel collapsedGroupWithDropZoneUnderMouse)
        {
            if (collapsedGroupWithDropZoneUnderMouse != null)
            {
                // If the last one ~= us then hide it and fall through to turn on drop zone for this one.
                if (_lastCollapsedGroupWithDropZoneUnderMouse != null &&
                    !ReferenceEquals(collapsedGroupWithDropZoneUnderMouse, _lastCollapsedGroupWithDropZoneUnderMouse))
                {
                    if (_lastCollapsedGroupWithDropZoneUnderMouse.IsOpenGroupTimerRunning)
                    {
                        _lastCollapsedGroupWithDropZoneUnderMouse.CancelOpenGroupTimer();
                    }
                }

                if (!collapsedGroupWithDropZoneUnderMouse.IsOpenGroupTimerRunning)
                {
                    collapsedGroupWithDropZoneUnderMouse.TriggerOpenGroupTimer();
                }
                _lastCollapsedGroupWithDropZoneUnderMouse = collapsedGroupWithDropZoneUnderMouse;
            }
            else
            {
                if (_lastCollapsedGroupWithDropZoneUnderMouse != null)
                {
                    if (_lastCollapsedGroupWithDropZoneUnderMouse.IsOpenGroupTimerRunning)
                    {
                        _lastCollapsedGroupWithDropZoneUnderMouse.CancelOpenGroupTimer();
                    }

                    _lastCollapsedGroupWithDropZoneUnderMouse = null;
                }
            }
        }

        private void AttachedElementDragStarted(object sender, DragStartedEventArgs e)
        {
            if (MediaVMBase == null)
            {
                return;
            }

            // Cached so DragCompleted can still hide drop zones when the view model is no longer
            // reachable.
            _mediaManager = MediaVMBase.MediaManager;

            if (_dragParameter != null)
            {
                // A parameter inherited in Loaded arrives with KeepDraggerRunning possibly set.
                // Clearing it here lets this thumb's DragCompleted end the drag.
                _dragParameter.KeepDraggerRunning = false;
            }

            DragParameterManager.Instance.AddDragParameter(_id, _dragParameter);
            var paramDict = DragParameterManager.Instance.DragParameterDictionary;

            // A drag begun by a double-click registers the parameter but starts nothing; DragDelta
            // and DragCompleted also skip the dragger while the flag is set.
            if (_doubleClickOccurred)
            {
                return;
            }

            // Only a fresh entry records the grab point and starts the dragger. An entry adopted
            // in Loaded keeps its original grab point and drag state.
            if (paramDict[_id].MediaBeingDragged == null)
            {
                paramDict[_id].InitialDragPoint = new Point(e.HorizontalOffset, e.VerticalOffset);
                paramDict[_id].MediaBeingDragged = MediaVMBase;
                paramDict[_id].DragStarted = MediaVMBase.MediaDragger.StartDrag(MediaVMBase);
            }

            MediaVMBase.SnaplineManager.PrepareDragContext(new SnapDragContext
                {
                    DragContextType = SnapDragContextType.DragSelectedMedia,
                    ObjectId = MediaVMBase.MediaId,
                    TrackId = MediaVMBase.TrackId,
                    InitialTime = MediaVMBase.StartTimeNoAdjust,
                });

            if (_attachedElement.DataContext is GroupViewModel || _attachedElement.DataContext is MediaViewModel)
            {
                double height = MediaVMBase.TotalHeight;
                double trackHeight = MediaVMBase.ParentTrack.Height;
                // Example: total height 120, grab Y 20, track height 40 gives 120 - 20 - 20 = 80.
                // That is more than 20, so it is stored and added to later pointer Y values. A
                // grab inside the lowest 40-pixel band yields at most 20 in magnitude, and no
                // offset is stored.
                double offset = height - paramDict[_id].InitialDragPoint.Y - trackHeight / 2.0;
                if (Math.Abs(offset) > trackHeight / 2d)
                {
                    paramDict[_id].GroupVerticalDragOffset = offset;
                }
            }

            // Found after the vertical offset is set, and needed before the first DragDelta reads
            // any pointer position.
            _timelineHost = _attachedElement.FindVisualAncestor<FrameworkElement>(
                x => (bool)x.GetValue(TimelineMediaMover.IsTimelineHostProperty));

            e.Handled = true;
        }

        private void AttachedElementDragDelta(object sender, DragDeltaEventArgs e)
        {
            var paramDict = DragParameterManager.Instance.DragParameterDictionary;

            // Skips deltas before the dragger reports a started drag, and skips those that follow
            // a double-click.
            if (MediaVMBase == null || paramDict[_id].DragStarted == false || _doubleClickOccurred)
            {
                return;
            }

            FreezeMousePosition();

            var info = GetUnderMouseInfo();

            UpdateCollapsedGroupDropZones(info.collapsedGroupUnderTarget);
            UpdateCollapsedGroupTimers(info.collapsedGroupWithDropZoneUnderTarget);

            // Re-expresses the pointer's frame in the time base of the mixer under the pointer, so
            // dropping into a nested media list uses that list's timeline.
            long rootGlobalTime = MediaVMBase.MediaProvider.GlobalTimeToMixerTime(
                GlobalTimeOfMouse,
                info.MediaListHostUnderTarget.MixerId);

            long initialGlobalTime =
                Convert.ToInt64(paramDict[_id].InitialDragPoint.X / MediaVMBase.PixelsPerFrameProvider.PixelsPerFrame);

            // Subtracts where in the clip it was grabbed. For example, at 10 pixels per frame a
            // grab X of 50 is 5 frames, so pointer time 120 yields start 115.
            long startTime = rootGlobalTime - initialGlobalTime;

            // Account for any transition overhang
            startTime += MediaVMBase.TransitionStartAdjust;

            // Snap it
            var snapContext = MediaVMBase.SnaplineManager.GetDragSnapPointsOnSelectedMedia();
            if (snapContext.HasValue)
            {
                // A snap hit replaces the pointer-derived time with the clip's current start plus
                // the snap offset.
                startTime = MediaVMBase.StartTimeNoAdjust + snapContext.Value.Offset;
            }

            // Holding Shift during the move asks the dragger to ungroup.
            bool ungroup = (Keyboard.Modifiers & ModifierKeys.Shift) != ModifierKeys.None;
            MediaVMBase.MediaDragger.UpdateDrag(info.TrackIdUnderTarget, startTime, ungroup);

            e.Handled = true;

            // Left frozen between the two calls, so the target info and the start time come from
            // the same pointer sample.
            UnFreezeMousePosition();
        }

        /// <summary>
        /// Returns the bound view model. When that is missing, it falls back to the view model
        /// stored in the shared parameter, but only if that parameter is not marked
        /// KeepDraggerRunning; otherwise it returns null.
        /// </summary>
        private MediaViewModelBase GetValidMediaViewModel()
        {
            var mediaVMBase = MediaVMBase;

            if (mediaVMBase == null)
            {
                // We may have a scroll problem
                var paramDict = DragParameterManager.Instance.DragParameterDictionary;
                if (paramDict[_id].KeepDraggerRunning == false)
                {
                    mediaVMBase = paramDict[_id].MediaBeingDragged;
                }
            }

            return mediaVMBase;
        }

        private void AttachedElementDragCompleted(object sender, DragCompletedEventArgs e)
        {
            var mediaVMBase = GetValidMediaViewModel();

            if (mediaVMBase != null)
            {
                // Ending is skipped when this mover's parameter is marked to keep the dragger
                // running, so another thumb can carry on the drag. A canceled drag ends without
                // committing.
                if (_dragParameter == null || !_dragParameter.KeepDraggerRunning)
                {
                    if (!_doubleClickOccurred)
                    {
                        mediaVMBase.MediaDragger.EndDrag(mediaVMBase, !e.Canceled);
                    }
                }

                mediaVMBase.SnaplineManager.FinishSnappedDragging();
            }

            // The entry is removed and local state reset even when no view model was found, so the
            // next drag starts with a fresh parameter.
            DragParameterManager.Instance.RemoveDragParameter(_id);
            _dragParameter = null;

            // Reset the last collapsed group under mouse pointer and hide any drop zones
            _lastCollapsedGroupUnderMouse = null;
            _lastCollapsedGroupWithDropZoneUnderMouse = null;

            if (_mediaManager != null)
            {
                // The two fields above are only forgotten, not closed, so every group's drop zone
                // is hidden through the manager.
                _mediaManager.HideAllCollapsedGroupDropZones();
            }

            e.Handled = true;

            // Cleared last, so the checks above still see a double-click from this gesture.
            _doubleClickOccurred = false;
        }

        /// <summary>
        /// Only the first dictionary entry is compared. If it is dragging this Thumb's view model,
        /// this mover adopts that parameter and re-raises a mouse press so the drag continues here.
        /// With no entries, any outstanding drag is ended and committed, and a press is re-raised
        /// if the track provider still reports dragging.
        /// </summary>
        private void AttachedElementLoaded(object sender, EventArgs e)
        {
            if (MediaVMBase == null)
            {
                return;
            }

            var paramDict = DragParameterManager.Instance.DragParameterDictionary;

            if (paramDict.Count > 0)
            {
                var pair = paramDict.First();

                if (pair.Value.MediaBeingDragged == MediaVMBase)
                {
                    DragParameterManager.Instance.SetKeepDraggerControllerRunning();
                    _dragParameter = paramDict.First().Value;
                    RaiseMouseLeftButtonDownOnAttachedElement();
                    return;
                }
            }

            if (paramDict.Count == 0)
            {
                MediaVMBase.MediaDragger.EndDrag(MediaVMBase, true);
                if (MediaVMBase.TrackProvider.IsMediaDragging)
                {
                    RaiseMouseLeftButtonDownOnAttachedElement();
                }
            }
        }

        private void RaiseMouseLeftButtonDownOnAttachedElement()
        {
            // A synthetic left press with timestamp 0. Thumb begins dragging on a left press,
            // which raises DragStarted again on this element.
            var mbe = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left)
            {
                RoutedEvent = UIElement.MouseLeftButtonDownEvent
            };
            _attachedElement.RaiseEvent(mbe);
            // Capture keeps mouse moves routed to this Thumb while the button is held.
            Mouse.Capture(_attachedElement, CaptureMode.Element);
        }

        private void AttachedElementRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (MediaVMBase == null)
            {
                return;
            }

            // A right-click selects an unselected clip and leaves an existing selection as it is.
            if (MediaVMBase.IsSelected == false)
            {
                MediaVMBase.SetIsSelected(true);
            }
        }

        private void AttachedElementDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The flag suppresses dragger calls until DragCompleted clears it.
            _doubleClickOccurred = true;

            var mediaVMBase = GetValidMediaViewModel();


            mediaVMBase.SetIsSelected(true);
        }

        public static bool GetIsMoveTarget(DependencyObject d)
        {
            return (bool)d.GetValue(IsMoveTargetProperty);
        }

        public static void SetIsMoveTarget(DependencyObject d, bool value)
        {
            d.SetValue(IsMoveTargetProperty, value);
        }

        /// <summary>
        /// Reads the IsTimelineHost flag that DragStarted checks on each ancestor.
        /// </summary>
        public static bool GetIsTimelineHost(DependencyObject d)
        {
            return (bool)d.GetValue(IsTimelineHostProperty);
        }

        public static void SetIsTimelineHost(DependencyObject d, bool value)
        {
            d.SetValue(IsTimelineHostProperty, value);
        }

        #endregion

        #region locals

        /// <summary>
        /// Key of this mover's entry in DragParameterManager.
        /// </summary>
        private readonly Guid _id;
        private Thumb _attachedElement;
        /// <summary>
        /// Set by a double-click and cleared at the end of DragCompleted.
        /// </summary>
        private bool _doubleClickOccurred;

        /// <summary>
        /// The group whose drop zone this mover last opened, or null.
        /// </summary>
        private GroupViewModel _lastCollapsedGroupUnderMouse;
        /// <summary>
        /// The group whose open timer this mover last started, or null.
        /// </summary>
        private GroupViewModel _lastCollapsedGroupWithDropZoneUnderMouse;

        private MediaManager _mediaManager;

        /// <summary>
        /// While this is true, MousePosition returns _mousePosition instead of reading the pointer.
        /// </summary>
        private bool _isMousePositionFrozen;
        private Point _mousePosition;
        #endregion

        /// <summary>
        /// The parameter adopted from the shared dictionary in Loaded. It is null otherwise and
        /// reset in DragCompleted.
        /// </summary>
        private DragParameter _dragParameter;
    }

    /// <summary>
    /// Per-drag state shared through DragParameterManager, so it survives when a drag moves from
    /// one mover instance to another.
    /// </summary>
    internal class DragParameter
    {
        /// <summary>
        /// The view model this drag moves, used as a fallback when a thumb's DataContext no longer
        /// holds it.
        /// </summary>
        public MediaViewModelBase MediaBeingDragged;
        /// <summary>
        /// The point within the clip where it was grabbed; its X is subtracted from pointer time on
        /// every delta.
        /// </summary>
        public Point InitialDragPoint;
        /// <summary>
        /// Pixels added to pointer Y, or 0 when the grab was within the clip's lowest track band.
        /// </summary>
        public double GroupVerticalDragOffset;
        /// <summary>
        /// The result of MediaDragger.StartDrag; deltas are ignored while it is false.
        /// </summary>
        public bool DragStarted;
        /// <summary>
        /// When set, DragCompleted skips EndDrag and GetValidMediaViewModel declines the stored
        /// fallback.
        /// </summary>
        public bool KeepDraggerRunning;
    }
}
