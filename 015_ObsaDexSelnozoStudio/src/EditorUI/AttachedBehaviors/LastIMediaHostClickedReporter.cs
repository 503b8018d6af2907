/*
 * Tracks which groups the pointer passes over during one press, drag and release on a timeline
 * element, then asks the timeline's media manager to collapse every group not in that list. Mouse
 * down clears the list and records any group under the pointer, moves add more groups while the
 * button is held, and mouse up adds a last one before collapsing. Once the view model reports a
 * drawn multi-select rectangle, the gesture counts as a marquee selection and the release does
 * nothing. Handlers are registered with handledEventsToo, so they run even when children mark the
 * events handled.
 */
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using System;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class LastIMediaHostClickedReporter : Behavior<FrameworkElement>
    {
        private FrameworkElement _attachedElement;
        List<IMediaListHost> _MediaListHostsInteractedWith;
        private bool _mouseDown;
        private bool _marqueSelect;
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            _attachedElement.AddHandler(Mouse.MouseDownEvent, new MouseButtonEventHandler(AttachedElementMouseDown), true);
            _attachedElement.AddHandler(Mouse.MouseUpEvent, new MouseButtonEventHandler(AttachedElementMouseUp), true);
            _attachedElement.AddHandler(Mouse.MouseMoveEvent, new MouseEventHandler(AttachedElementMouseMove), true);
            _mouseDown = false;
            _marqueSelect = false;
            _MediaListHostsInteractedWith = new List<IMediaListHost>();
        }

        TimelineViewModel TimelineVM
        {
            get
            {
                return (_attachedElement.DataContext as TimelineViewModel);
            }
        }

        private Point MousePosition
        {
            get
            {
                return NativeMethods.GetMousePosition(_attachedElement);
            }
        }

        private long GlobalTimeOfMouse
        {
            get
            {
                // Converts the pointer's horizontal pixel position to a frame count, for example X
                // = 250 at 2.5 pixels per frame gives frame 100. Convert.ToInt64 rounds to the
                // nearest whole number, and a value exactly halfway goes to the even one.
                return Convert.ToInt64(MousePosition.X/TimelineVM.PixelsPerFrame);
            }
        }

        private double TimelineHeight
        {
            get
            {
                return _attachedElement.ActualHeight;
            }
        }

        private double MouseOffsetFromBottom
        {
            get
            {
                // Distance from the element's bottom edge up to the pointer, for example height
                // 300 and Y = 120 give 180.
                return TimelineHeight - MousePosition.Y;
            }
        }

        private void resetInteractionInfo()
        {
            _MediaListHostsInteractedWith.Clear();
            _marqueSelect = false;
        }

        private MediaMoverTargetCalculator.TargetInfo GetUnderMouseInfo()
        {
            var calc = new MediaMoverTargetCalculator(TimelineVM, TimelineVM.MediaProvider, null, GlobalTimeOfMouse,
                                                      MouseOffsetFromBottom, TimelineHeight);
            return calc.GetNonDragTargetInfo();
        }

        private MediaMoverTargetCalculator.TargetInfo checkForGroupsUnderMouse()
        {
            var info = GetUnderMouseInfo();
            var group = info.MediaListHostUnderTarget as GroupViewModel;
            if(group != null)
            {
                // Each group is kept once, even when the pointer sits over it for many move
                // events.
                if(!_MediaListHostsInteractedWith.Contains(group))
                {
                    _MediaListHostsInteractedWith.Add(group);
                }
            }
            return info;
        }

        private void AttachedElementMouseDown(object sender, EventArgs e)
        {
            _mouseDown = true;
            resetInteractionInfo();
            checkForGroupsUnderMouse();
        }

        private void AttachedElementMouseMove(object sender, EventArgs e)
        {
            var vm = TimelineVM;
            if(vm == null || !_mouseDown || _marqueSelect)
            {
                return;
            }

            // After this flag is set, later moves and the release are skipped, so the list keeps
            // the groups seen before the rectangle appeared until the next press clears it.
            if(vm.MultiSelectRectangleManager.HasDrawn())
            {
                _marqueSelect = true;
            }
            
            checkForGroupsUnderMouse();
        }

        private void AttachedElementMouseUp(object sender, EventArgs e)
        {
            _mouseDown = false;
            if(_marqueSelect)
            {
                return;
            }
            

            var info = checkForGroupsUnderMouse();
            
            TimelineVM.MediaManager.CollapseAllOtherGroups(_MediaListHostsInteractedWith);
            var underMouse = info.MediaUnderTarget;
            // The keyframe drawers are collapsed only when the release lands on no media and no
            // group was touched during the whole gesture.
            if(underMouse == null && !_MediaListHostsInteractedWith.Any())
            {
                TimelineVM.MediaManager.CollapseAllKeyframeDrawers();
            }
        }
    }
}
