/*
 * Drives mouse drags of audio-level keyframes on the timeline through a Thumb. IsLineThumb, read
 * once at attach time, chooses the mode: a point thumb moves one keyframe in time and level, and a
 * line thumb shifts the level of a keyframe and its next keyframe together. Each drag runs
 * DragStarted, then DragDelta, then DragCompleted. Start registers a parameter under this
 * behavior's _id with the shared AudioLevelKeyframeDragParameterManager and starts the drag on the
 * view model, each delta turns the current mouse position into new values, and completion removes
 * the parameter and ends the drag. When a Thumb loads in the middle of a drag, the Loaded handler
 * takes over the shared parameter, raises a synthetic left-button press and captures the mouse on
 * the new Thumb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    internal class AudioLevelKeyframeMover : Behavior<Thumb>
    {
        Thumb _attachedElement;
        AudioLevelKeyframe _parentKeyframe;
        /// <summary>
        /// Parameter taken over from a drag already in progress. It is set only in the Loaded
        /// handler and cleared when a drag completes, so it is null for a drag that starts fresh.
        /// </summary>
        AudioLevelKeyframeDragParameter _dragParameter;

        double _initialVerticalOffset;
        double _initialHorizontalOffset;
        /// <summary>
        /// While one of these is true, that axis keeps its current value. They are loaded on the
        /// first delta of each drag and cleared once the mouse moves past SnapOffDistance on that
        /// axis.
        /// </summary>
        bool _isSnappedVertical;
        bool _isSnappedHorizontal;
        bool _isFirstDragDelta = true;
        /// <summary>
        /// Last audio level sent through DoRangeDrag, so each range drag sends only the change
        /// since the previous call. It is seeded at drag start from the parent keyframe's pixel
        /// offset.
        /// </summary>
        double _lineDelta;

        /// <summary>
        /// Key of this behavior's entry in the shared drag parameter dictionary, generated once per
        /// behavior instance.
        /// </summary>
        readonly Guid _id;

        bool _draggingTimelineSelection = false;
        /// <summary>
        /// Anchor for point drags: the mouse position relative to the timeline, plus the keyframe
        /// time and value it matches. Each delta is measured from this anchor, which moves with the
        /// keyframe and with scrolling.
        /// </summary>
        private Point _prevMousePosition;
        private double _prevKeyframeTime;
        private double _prevKeyframeValue;
        private ScrollViewer _parentScrollViewer;
        private Visual _timelineVisual;
        private TimelineViewModel _TimelineVM;
        private MediaViewModelBase _MediaVM;

        public AudioLevelKeyframeMover()
        {
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// Read only in OnAttached, so it must be set before the behavior attaches; changing it
        /// later does not rewire the drag handlers.
        /// </summary>
        public bool IsLineThumb { get; set; }

        public static readonly DependencyProperty ShouldSnapOffHorizontalProperty = DependencyProperty.Register(
        "ShouldSnapOffHorizontal", typeof(bool), typeof(AudioLevelKeyframeMover), new PropertyMetadata(false));

        /// <summary>
        /// Pixels the mouse must move from the anchor on a snapped axis before that axis follows
        /// the mouse again.
        /// </summary>
        public double SnapOffDistance { get; set; }

        /// <summary>
        /// Nearest Timeline ancestor, looked up once and cached. Point-drag mouse positions are
        /// measured relative to it.
        /// </summary>
        private Visual TimelineVisual
        {
            get
            {
                if (_timelineVisual != null) { return _timelineVisual; }
                _timelineVisual = _attachedElement.FindVisualAncestor<Timeline.Timeline>();
                return _timelineVisual;
            }
        }

        public bool ShouldSnapOffHorizontal
        {
            get { return (bool)GetValue(ShouldSnapOffHorizontalProperty); }
            set { SetValue(ShouldSnapOffHorizontalProperty, value); }
        }

        public static readonly DependencyProperty ShouldSnapOffVerticalProperty = DependencyProperty.Register(
            "ShouldSnapOffVertical", typeof(bool), typeof(AudioLevelKeyframeMover), new PropertyMetadata(false));

        public bool ShouldSnapOffVertical
        {
            get { return (bool)GetValue(ShouldSnapOffVerticalProperty); }
            set { SetValue(ShouldSnapOffVerticalProperty, value); }
        }

        public static readonly DependencyProperty PixelsPerFrameProperty = DependencyProperty.Register("PixelsPerFrame",
            typeof(double), typeof(AudioLevelKeyframeMover), new FrameworkPropertyMetadata((1.0d)));

        /// <summary>
        /// Converts horizontal pixels to frames for point drags (default 1). The selection hit test
        /// uses TimelineVM.PixelsPerFrame instead.
        /// </summary>
        public double PixelsPerFrame
        {
            get { return (double)GetValue(PixelsPerFrameProperty); }
            set { SetValue(PixelsPerFrameProperty, value); }
        }

        /// <summary>
        /// Hooks Loaded and the right-button handler in both modes, then one of two sets of drag
        /// handlers chosen by IsLineThumb.
        /// </summary>
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;

            _attachedElement.Loaded += AttachedElementLoaded;
            _attachedElement.MouseRightButtonDown += RightButtonDownHandler;

            if (IsLineThumb)
            {
                _attachedElement.DragStarted += LineThumbDragStarted;
                _attachedElement.DragDelta += LineThumbDragDelta;
                _attachedElement.DragCompleted += LineThumbDragCompleted;
            }
            else
            {
                _attachedElement.DragStarted += AudioPointThumbDragStarted;
                _attachedElement.DragDelta += AudioPointThumbDragDelta;
                _attachedElement.DragCompleted += AudioPointThumbDragCompleted;
            }
        }

        /// <summary>
        /// Resolved from DataContext on every access, so it is null whenever the Thumb's data
        /// context is not an AudioLevelKeyframeViewModel. Most handlers return early in that case.
        /// </summary>
        private AudioLevelKeyframeViewModel KeyframeVM
        {
            get { return _attachedElement.DataContext as AudioLevelKeyframeViewModel; }
        }

        /// <summary>
        /// Cached on first use from the nearest Timeline ancestor's data context and never
        /// refreshed, so the Thumb must already sit inside a Timeline when this is first read.
        /// </summary>
        private TimelineViewModel TimelineVM
        {
            get
            {
                if (_TimelineVM == null)
                {
                    var timeline = _attachedElement.FindVisualAncestor<Timeline.Timeline>();
                    _TimelineVM = timeline.DataContext as TimelineViewModel;
                }
                return _TimelineVM;
            }
        }

        /// <summary>
        /// Cached on first use from the nearest TimelineMediaViewBase ancestor's data context, in
        /// the same way as TimelineVM.
        /// </summary>
        private MediaViewModelBase MediaVM
        {
            get
            {
                if (_MediaVM == null)
                {
                    var mediaView = _attachedElement.FindVisualAncestor<TimelineMediaViewBase>();
                    _MediaVM = mediaView.DataContext as MediaViewModelBase;
                }
                return _MediaVM;
            }
        }

        void AttachedElementLoaded(object sender, RoutedEventArgs e)
        {
            if (KeyframeVM == null) { return; }

            var allParameters = AudioLevelKeyframeDragParameterManager.Instance.DragParameterDictionary;

            // A non-empty dictionary means a drag is running somewhere. Only a line thumb takes it
            // over, and only when the mouse is over the selection and its keyframe sits at the
            // selection start.
            if (allParameters.Count > 0)
            {
                if (IsLineThumb)
                {
                    if (MediaVM == null) { return; }

                    var mediaGlobalStart = MediaVM.GlobalStartTime;
                    // The selection start is clamped to the media's global start so the first
                    // keyframe of a media item that begins inside the selection still matches. For
                    // example, a selection start of 40 with a media start of 100 gives 100.
                    long selStart = Math.Max(TimelineVM.SelectionStartFrame, mediaGlobalStart);
                    // KeyframeTime is relative to the media item. Adding GlobalStartTime puts it
                    // on the timeline frame scale the selection uses.
                    long keyframeFrame = mediaGlobalStart + Convert.ToInt64(KeyframeVM.KeyframeTime);

                    if (AttemptingDragOfSelectionLine() && keyframeFrame == selStart)
                    {
                        AudioLevelKeyframeDragParameterManager.Instance.SetKeepDraggerControllerRunning();
                        // Takes whichever entry the dictionary yields first. The drag start
                        // handler later reads it to choose the controlling keyframe.
                        _dragParameter = allParameters.First().Value;

                        RaiseMouseLeftButtonDownOnAttachedElement();
                    }
                }
            }

            // Separately, the Thumb of the keyframe that the modifier reports as being dragged
            // also gets a synthetic press.
            if (KeyframeVM.KeyframeModifier.AudioKeyframeBeingDragged == KeyframeVM)
            {
                RaiseMouseLeftButtonDownOnAttachedElement();
            }
        }

        /// <summary>
        /// True when the mouse frame lies within the selection, both ends included; a selection
        /// whose start equals its end never counts. Example: global start 100, mouse X 30 and 2
        /// pixels per frame give frame 115.
        /// </summary>
        bool AttemptingDragOfSelectionLine()
        {
            var mediaView = _attachedElement.FindVisualAncestor<TimelineMediaViewBase>();

            var selStart = TimelineVM.SelectionStartFrame;
            var selEnd = TimelineVM.SelectionEndFrame;
            var mpos = NativeMethods.GetMousePosition(mediaView);

            var mouseFrame = MediaVM.GlobalStartTime + Convert.ToInt64(mpos.X / TimelineVM.PixelsPerFrame);

            return (mouseFrame >= selStart && mouseFrame <= selEnd && selStart != selEnd);
        }

        /// <summary>
        /// Synthesises a left-button press so the Thumb starts its own drag handling, then captures
        /// the mouse to the element so later moves keep reaching it.
        /// </summary>
        void RaiseMouseLeftButtonDownOnAttachedElement()
        {
            var args = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = UIElement.MouseLeftButtonDownEvent };
            _attachedElement.RaiseEvent(args);
            Mouse.Capture(_attachedElement, CaptureMode.Element);
        }

        void RightButtonDownHandler(object sender, MouseButtonEventArgs e)
        {
            // Passes along whether the multiple-selection key is held.
            if (!KeyframeVM.IsSelected) { KeyframeVM.SetIsSelected(true, Util.IsMultipleSelectionKeyDown()); }
        }

        void LineThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            // Looked up per drag; its section heights drive every conversion between pixels and
            // levels below.
            _parentKeyframe = _attachedElement.FindVisualAncestor<AudioLevelKeyframe>();
            _lineDelta = AudioLevelKeyframe.AudioLevelFromPixelOffset(_parentKeyframe.AudioLevelPixelOffset,
                                                                      _parentKeyframe.BottomSectionHeight,
                                                                      _parentKeyframe.TopSectionHeight);

            // Clears the keep-running flag on a taken-over parameter now that the resumed drag has
            // actually started.
            if (_dragParameter != null) { _dragParameter.KeepDraggerRunning = false; }

            AudioLevelKeyframeDragParameterManager.Instance.AddDragParameter(_id, _dragParameter);
            var allParameters = AudioLevelKeyframeDragParameterManager.Instance.DragParameterDictionary;

            // Only the first drag to fill this entry records the start point and keyframe; a
            // taken-over parameter keeps its original values.
            if (allParameters[_id].KeyframeBeingDragged == null)
            {
                allParameters[_id].InitialDragPoint = new Point(e.HorizontalOffset, e.VerticalOffset);
                allParameters[_id].KeyframeBeingDragged = KeyframeVM;
                allParameters[_id].DragStarted = true;
            }

            _draggingTimelineSelection = AttemptingDragOfSelectionLine();

            if (KeyframeVM.HasNextKeyframe)
            {
                var controllingKeyframeVM = KeyframeVM;

                // In a taken-over drag, the later of the two keyframes by time decides which pair
                // is flagged as dragging. For example, a taken-over keyframe at 50 and this one at
                // 20 flag the keyframe at 50 and its next keyframe.
                if (_dragParameter != null && _dragParameter.KeyframeBeingDragged != null)
                {
                    if (_dragParameter.KeyframeBeingDragged.KeyframeTime > KeyframeVM.KeyframeTime)
                    {
                        controllingKeyframeVM = _dragParameter.KeyframeBeingDragged;
                    }
                }

                controllingKeyframeVM.SetIsDragging(true);
                controllingKeyframeVM.NextKeyframe.SetIsDragging(true);
                KeyframeVM.StartDoubleKeyframeRangeDrag(_draggingTimelineSelection);
            }
            else
            {
                KeyframeVM.StartDrag(!IsLineThumb, _draggingTimelineSelection);
            }
        }

        /// <summary>
        /// Linear interpolation: t=0 gives x0, t=1 gives x1, and t=0.5 with 10 and 20 gives 15.
        /// </summary>
        static double Interp(double t, double x0, double x1)
        {
            return x0 + ((x1 - x0) * t);
        }

        /// <summary>
        /// Finds the level offset dx that, added to both ends of the line, puts the line under the
        /// mouse at the mouse's horizontal fraction t along the Thumb. The top and bottom sections
        /// map levels to pixels differently, so it tries each pairing of sections for the two ends,
        /// starting with bottom/bottom. It returns the first dx whose shifted ends both fall in the
        /// sections assumed, or 0 if no pairing fits.
        /// </summary>
        double CalcLineThumbDragDelta(Point mousePos)
        {
            var t = (mousePos.X / _attachedElement.ActualWidth).Clamp(0,1);
            var topHeight = _parentKeyframe.TopSectionHeight;
            var bottomHeight = _parentKeyframe.BottomSectionHeight;
            var topMaxVol = AudioLevelKeyframe.TopMaxValue;
            var botMaxVol = AudioLevelKeyframe.BottomMaxValue;

            var top_section = new AudioSection(botMaxVol, topHeight, topMaxVol, 0.0);
            var bottom_section = new AudioSection(0.0, topHeight + bottomHeight, botMaxVol, topHeight);

            double x0 = KeyframeVM.KeyframeValue;
            double x1 = KeyframeVM.NextKeyframe.KeyframeValue;

            // These limits keep both shifted ends between 0 and TopMaxValue. With ends 30 and 70
            // and a top max of 100, dx is held within -30 to 30.
            var min_dx = 0 - Math.Min(x0, x1);
            var max_dx = topMaxVol - Math.Max(x0, x1);

            var sections = new[] { bottom_section, top_section };
            foreach (var section1 in sections)
            {
                foreach (var section2 in sections)
                {
                    var s0 = section1.volumeToPixel;
                    var s1 = section2.volumeToPixel;
                    // Solves for the dx that moves the line's interpolated pixel position at t
                    // onto the mouse Y, dividing by the interpolated slopes m of the two mappings.
                    var dx = (mousePos.Y - Interp(t, s0 * x0, s1 * x1)) / Interp(t, s0.m, s1.m);
                    dx = dx.Clamp(min_dx, max_dx);
                    var y = x0 + dx;
                    var z = x1 + dx;

                    if (section1.IsVolumeInRange(y) && section2.IsVolumeInRange(z)) { 
                        return dx;
                    }
                }
            }

            return 0.0;
        }

        void LineThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (KeyframeVM == null) { return; }

            var mousePos = NativeMethods.GetMousePosition(_attachedElement);
            // A keyframe with no next keyframe has no line segment to shift, so its level follows
            // the mouse Y directly and its time stays where it is.
            if (!KeyframeVM.HasNextKeyframe)
            { 
                var newVolume = AudioLevelKeyframe.AudioLevelFromPixelOffset(mousePos.Y 
                                                                            , _parentKeyframe.BottomSectionHeight
                                                                            , _parentKeyframe.TopSectionHeight);

                KeyframeVM.DoubleKeyframeDrag(Convert.ToInt64(KeyframeVM.KeyframeTime), newVolume, _draggingTimelineSelection);
            }
            else
            {
                var newDragValue = CalcLineThumbDragDelta(mousePos);
                var newAudioLevel = KeyframeVM.KeyframeValue + newDragValue;
                DoRangeDrag(newAudioLevel, _draggingTimelineSelection);
            }
        }

        void LineThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (KeyframeVM == null) { return; }

            bool dragStillHappening = false;

            var allParameters = AudioLevelKeyframeDragParameterManager.Instance.DragParameterDictionary;
            // The keep-running flag is read from the first entry before this behavior's own entry
            // is removed. A drag handed over to a reloaded Thumb is then reported as still
            // happening.
            if (allParameters.Count > 0) { dragStillHappening = allParameters.First().Value.KeepDraggerRunning; }

            AudioLevelKeyframeDragParameterManager.Instance.RemoveDragParameter(_id);

            _dragParameter = null;

            if (KeyframeVM.HasNextKeyframe)
            {
                // Clears the dragging flag on this keyframe and each following one. The walk stops
                // when NextKeyframe is null or not an AudioLevelKeyframeViewModel.
                for (var k = KeyframeVM; k != null; k = k.NextKeyframe as AudioLevelKeyframeViewModel)
                    k.SetIsDragging(false);
                KeyframeVM.EndDoubleKeyframeRangeDrag(dragStillHappening);
            }
            else
            {
                KeyframeVM.EndDrag();
            }
        }

        void AudioPointThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            if (KeyframeVM == null) { return; }

            _parentKeyframe = _attachedElement.FindVisualAncestor<AudioLevelKeyframe>();
            _initialHorizontalOffset = e.HorizontalOffset;
            _initialVerticalOffset = e.VerticalOffset;
            _isSnappedVertical = false;
            _isSnappedHorizontal = false;
            // Reset so the first delta reloads the snap state from the current ShouldSnapOff
            // values.
            _isFirstDragDelta = true;

            _lineDelta = AudioLevelKeyframe.AudioLevelFromPixelOffset(_parentKeyframe.AudioLevelPixelOffset,
                                                                      _parentKeyframe.BottomSectionHeight,
                                                                      _parentKeyframe.TopSectionHeight);

            if (_dragParameter != null) { _dragParameter.KeepDraggerRunning = false; }

            AudioLevelKeyframeDragParameterManager.Instance.AddDragParameter(_id, _dragParameter);
            var allParameters = AudioLevelKeyframeDragParameterManager.Instance.DragParameterDictionary;

            if (allParameters[_id].KeyframeBeingDragged == null)
            {
                allParameters[_id].InitialDragPoint = new Point(e.HorizontalOffset, e.VerticalOffset);
                allParameters[_id].KeyframeBeingDragged = KeyframeVM;
                allParameters[_id].DragStarted = true;
            }

            _draggingTimelineSelection = AttemptingDragOfSelectionLine();
            // Starts the anchor at the current mouse position, tied to the keyframe's time and
            // value at this moment.
            _prevMousePosition = NativeMethods.GetMousePosition(TimelineVisual);
            _prevKeyframeTime = KeyframeVM.KeyframeTime;
            _prevKeyframeValue = KeyframeVM.KeyframeValue;

            KeyframeVM.StartDrag(true, _draggingTimelineSelection);

            _parentScrollViewer = _attachedElement.FindVisualAncestor<ScrollViewer>();
            // Registered with handledEventsToo set, so scroll changes arrive even when already
            // handled; it is removed again in DragCompleted.
            if (_parentScrollViewer != null) { _parentScrollViewer.AddHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged), true); }
        }

        void AudioPointThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if(KeyframeVM == null) { return; }

            if(_isFirstDragDelta)
            {
                // The snap state is taken from the dependency properties as they stand at the
                // first delta, not at drag start.
                _isSnappedHorizontal = ShouldSnapOffHorizontal;
                _isSnappedVertical = ShouldSnapOffVertical;
                _isFirstDragDelta = false;
            }

            // Moves the anchor by the keyframe's own horizontal movement. Example with 2 pixels
            // per frame: anchor X 100, keyframe at 10, mouse at 120 gives newTime 20. On the next
            // delta the anchor becomes 120, so a still mouse gives delta 0 and the time stays at
            // 20.
            if (KeyframeVM.KeyframeTime != _prevKeyframeTime)
            {
                _prevMousePosition.X += (KeyframeVM.KeyframeTime - _prevKeyframeTime) * PixelsPerFrame;
                _prevKeyframeTime = KeyframeVM.KeyframeTime;
            }

            // Moves the anchor Y by the pixel change of the keyframe's level in the same way, so
            // delta holds only mouse movement not yet applied to the keyframe.
            if (KeyframeVM.KeyframeValue != _prevKeyframeValue)
            {
                var newOffset = AudioLevelKeyframe.PixelOffsetFromAudioLevel(KeyframeVM.KeyframeValue, 
                                                                             _parentKeyframe.BottomSectionHeight,
                                                                             _parentKeyframe.TopSectionHeight);

                _prevMousePosition.Y += newOffset - AudioLevelKeyframe.PixelOffsetFromAudioLevel(_prevKeyframeValue,
                                                                                                 _parentKeyframe.BottomSectionHeight,
                                                                                                 _parentKeyframe.TopSectionHeight);
                _prevKeyframeValue = KeyframeVM.KeyframeValue;
            }

            var mousePos = NativeMethods.GetMousePosition(TimelineVisual);
            var delta = mousePos - _prevMousePosition;
            
            var newVolume = KeyframeVM.KeyframeValue;
            var newTime = Convert.ToInt64(KeyframeVM.KeyframeTime);
            
            // A snapped axis is released only when its ShouldSnapOff property is set and the mouse
            // is more than SnapOffDistance from the anchor. Once released, it stays free for the
            // rest of the drag.
            if (!_isSnappedVertical || (ShouldSnapOffVertical && Math.Abs(delta.Y) > SnapOffDistance))
            {
                newVolume = AudioLevelKeyframe.AudioLevelFromPixelOffset(_parentKeyframe.AudioLevelPixelOffset + delta.Y,
                                                                         _parentKeyframe.BottomSectionHeight,
                                                                         _parentKeyframe.TopSectionHeight);
                _isSnappedVertical = false;
            }

            if (!_isSnappedHorizontal || (ShouldSnapOffHorizontal && Math.Abs(delta.X) > SnapOffDistance))
            {
                // Example: keyframe at 20, delta.X 10 and 2 pixels per frame give newTime 25.
                newTime = Convert.ToInt64(KeyframeVM.KeyframeTime + delta.X / PixelsPerFrame);
                _isSnappedHorizontal = false;
            }

            // Inside a timeline selection with a following keyframe, only the level moves and it
            // applies to the range; newTime is ignored.
            if (_draggingTimelineSelection && KeyframeVM.HasNextKeyframe)
            {
                DoRangeDrag(newVolume, true);
            }
            else
            {
                KeyframeVM.DoubleKeyframeDrag(newTime, newVolume, _draggingTimelineSelection);
            }
        }

        void AudioPointThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (KeyframeVM == null) { return; }

            bool dragStillHappening = false;

            var allParameters = AudioLevelKeyframeDragParameterManager.Instance.DragParameterDictionary;
            if (allParameters.Count > 0) { dragStillHappening = allParameters.First().Value.KeepDraggerRunning; }

            AudioLevelKeyframeDragParameterManager.Instance.RemoveDragParameter(_id);

            _dragParameter = null;

            if (_draggingTimelineSelection)
            {
                KeyframeVM.EndDoubleKeyframeRangeDrag(dragStillHappening);
                // When the drag continues on another Thumb, the keyframe stays flagged as
                // dragging.
                KeyframeVM.SetIsDragging(dragStillHappening);
            }
            else
            {
                KeyframeVM.EndDrag();
            }

            // A new delegate for the same method and target compares equal to the one added, so
            // RemoveHandler finds it.
            if (_parentScrollViewer != null) { _parentScrollViewer.RemoveHandler(ScrollViewer.ScrollChangedEvent, new ScrollChangedEventHandler(ParentScrollChanged)); }
        }

        /// <summary>
        /// Keyframes of this media item whose timeline frame lies within the selection, both ends
        /// included.
        /// </summary>
        List<AudioLevelKeyframeViewModel> GetKeyframesInSelection()
        {
            var result = new List<AudioLevelKeyframeViewModel>();

            foreach (AudioLevelKeyframeViewModel k in MediaVM.AudioLevelKeyframeList)
            {
                var frame = k.KeyframeTime + MediaVM.GlobalStartTime;
                if (frame >= TimelineVM.SelectionStartFrame && frame <= TimelineVM.SelectionEndFrame)
                {
                    result.Add(k);
                }
            }

            return result;
        }

        /// <summary>
        /// Clamps the requested level so every affected keyframe, moved by the same amount, stays
        /// between 0 and TopMaxValue, then sends only the change since the previous call.
        /// </summary>
        void DoRangeDrag(double newValue, bool useSelection)
        {
            var selectedKeyframes = new List<AudioLevelKeyframeViewModel>();
            if(useSelection)
            {
                selectedKeyframes = GetKeyframesInSelection();
            }
            else
            {
                selectedKeyframes.Add(KeyframeVM.NextKeyframe as AudioLevelKeyframeViewModel);
            }

            foreach (var selectedKeyFrame in selectedKeyframes)
            {
                // deltaLine is the fixed gap between this keyframe and the other one. Example:
                // this keyframe at 60, the other at 20, request 30; the gap is 40 and deltaValue
                // is -10, so newValue becomes 40 and the other keyframe lands at 0.
                var deltaLine = KeyframeVM.KeyframeValue - selectedKeyFrame.KeyframeValue;
                var deltaValue = newValue - deltaLine;
                 
                if (deltaValue <= 0) { newValue = 0.0 + deltaLine; }
                if (deltaValue >= AudioLevelKeyframe.TopMaxValue) { newValue = AudioLevelKeyframe.TopMaxValue + deltaLine; }

                newValue = Math.Min(Math.Max(0, newValue), AudioLevelKeyframe.TopMaxValue);
            }

            // Example: previous level 50 and new level 55 send 5.
            var dragDelta = newValue - _lineDelta;
            _lineDelta = newValue;

            KeyframeVM.DoubleKeyframeRangeDrag(KeyframeVM.Id, KeyframeVM.NextKeyframe.Id, dragDelta, _draggingTimelineSelection);
        }

        private void ParentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Subtracting the scroll change raises the next delta's X by that amount. A 10-pixel
            // scroll to the right therefore moves the keyframe by 10 pixels' worth of frames.
            _prevMousePosition.X -= e.HorizontalChange;
        }
    }
}
