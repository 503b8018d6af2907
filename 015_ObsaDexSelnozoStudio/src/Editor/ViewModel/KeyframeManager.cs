/*
 * Keeps per-media keyframe view models in step with a track model and turns UI keyframe edits into
 * track calls. UI-facing methods forward to the track. Some first clamp the playhead selection to
 * the clip. The track raises events, and the handlers here look up the media view model by id and
 * then add, update or remove the matching keyframe view model. Audio-level drags on the selection
 * line take a separate path that works on every audio keyframe inside the playhead selection. A
 * range drag has to be started before it is ended, because the end call follows the flag stored at
 * the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// Bridge between Track model and ViewModel.
    /// Since this knows about the ViewModel, it sits between the View layer (UI) and the Data layer (model).
    /// </summary>

    public class KeyframeManager : IKeyframeModifier, IDisposable
    {
        readonly ITimeline _timeline;
        readonly ITrack _track;
        private readonly MediaProvider _mediaProvider;
        private readonly TrackProvider _trackProvider;
        /// <summary>
        /// Handed to every keyframe view model created in the added-handlers, so the new views can
        /// turn frames into pixels.
        /// </summary>
        private readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        /// <summary>
        /// Supplies the selection start and end frames used both to clamp selection-line drags to a
        /// clip and to pick the audio keyframes a value drag changes.
        /// </summary>
        private readonly IPlayheadInfoProvider _playheadInfoProvider;
        private readonly IWaveformProvider _waveformProvider;
        /// <summary>
        /// Passed only to new zoom view models.
        /// </summary>
        private readonly ITimelineCommandProvider _timelineCommandProvider;
        /// <summary>
        /// Set by StartDoubleKeyframeRangeDrag and read by EndDoubleKeyframeRangeDrag, so the end
        /// call takes the same track path as the start even though its own arguments carry no such
        /// flag.
        /// </summary>
        private bool _rangeDragOnSelectionLine;

        /// <summary>
        /// The constructor does two things: (1) gets references to the timeline, track,
        /// and PixelsPerFrameProvider objects; and (2) subscribes to the add, remove and change events on Track.
        ///  
        /// Since we want to reuse the model with the Editor, we intentionally pass in an interface. 
        /// This allows the Editor and Track to talk back and forth. (In contrast, we want UI that can
        /// always assume it can talk to the model. Therefore, that argument is concrete.)
        /// </summary>
        /// <param name="timeline">Timeline model that can be used to look up media objects</param>
        /// <param name="track">Track model object that can be used to add and remove keyframes</param>
        /// <param name="mediaProvider">Object that can be used to look up media view model base objects in the model.</param>
        /// <param name="pixels"> Object that can be used to ask for the number of pixels per frame of video.</param>
        /// <param name="playheadInfoProvider">Object that can be used to ask for some information about the playhead.</param>
        public KeyframeManager(ITimeline timeline, ITrack track, 
            MediaProvider mediaProvider, 
            TrackProvider trackProvider,
            IPixelsPerFrameProvider pixels,
            IPlayheadInfoProvider playheadInfoProvider,
            IWaveformProvider waveformProvider,
            ITimelineCommandProvider timelineCommandProvider)
        {
            _timeline = timeline;
            _track = track;
            _trackProvider = trackProvider;
            _mediaProvider = mediaProvider;
            _pixelsPerFrameProvider = pixels;
            _playheadInfoProvider = playheadInfoProvider;
            _waveformProvider = waveformProvider;
            _timelineCommandProvider = timelineCommandProvider;

            // Nine track events are subscribed here, and Dispose(bool) removes the same nine. A
            // new subscription added here also has to be removed there, or the track keeps a
            // reference to this manager through the delegate and goes on calling it.
            _track.DoubleKeyframeAdded += DoubleKeyframeAddedHandler;
            _track.CursorEffectAdded += CursorKeyframeAddedHandler;
            _track.ZoomPanAdded += ZoomPanAddedHandler;
            _track.KeyframeRemoved += KeyframeRemovedHandler;
            _track.KeyframeMoved += KeyframeMovedHandler;
            _track.ZoomPanChanged += ZoomPanChangedHandler;
            _track.ZoomPanInterpolaterChanged += ZoomPanInterpolaterChangedHandler;
            _track.DoubleKeyframeChanged += DoubleKeyframeChangedHandler;
            _track.CursorEffectChanged += CursorEffectChangedHandler;
        }

        public void Dispose()
        {
            // Runs the unsubscribe path and then suppresses finalization, so the finalizer does
            // not repeat the work.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~KeyframeManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// The handlers are detached whatever the disposing flag is, so the finalizer path also
        /// touches the track.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _track.DoubleKeyframeAdded -= DoubleKeyframeAddedHandler;
            _track.CursorEffectAdded -= CursorKeyframeAddedHandler;
            _track.ZoomPanAdded -= ZoomPanAddedHandler;
            _track.KeyframeRemoved -= KeyframeRemovedHandler;
            _track.KeyframeMoved -= KeyframeMovedHandler;
            _track.ZoomPanChanged -= ZoomPanChangedHandler;
            _track.ZoomPanInterpolaterChanged -= ZoomPanInterpolaterChangedHandler;
            _track.DoubleKeyframeChanged -= DoubleKeyframeChangedHandler;
            _track.CursorEffectChanged -= CursorEffectChangedHandler;
        }

        /// <summary>
        /// Single lookup point shared by the handlers. A null result for an unknown id is left for
        /// each caller to check.
        /// </summary>
        MediaViewModelBase MediaWithId(ObjectId mediaId)
        {
            var mvmb = _mediaProvider.MediaFromId(mediaId);
            return mvmb;
        }

        /// <summary>
        /// Returns null when the media cannot be found, so the changed-handlers can stop with one
        /// null check.
        /// </summary>
        private KeyframeViewModel KeyframeWithId(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            var mvmb = MediaWithId(mediaId);
            if (mvmb == null)
                return null;
            var kf = mvmb.KeyframeWithId(keyframeId, keyframeType);

            return kf;
        }

        /// <summary>
        /// Set only when a selection-line drag starts on an audio-level keyframe. Both end-drag
        /// methods clear it.
        /// </summary>
        public AudioLevelKeyframeViewModel AudioKeyframeBeingDragged { get; private set; }

        public virtual void AddDoubleKeyframeToMedia(ObjectId mediaId, KeyframeType keyframeType, long offset)
        {
            _track.AddDoubleKeyframeToMedia(mediaId, keyframeType, offset);
        }

        /// <summary>
        /// This and RemoveKeyframeFromMedia forward to the same track call.
        /// </summary>
        public virtual void RemoveDoubleKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            _track.RemoveKeyframeFromMedia(mediaId, keyframeId, keyframeType);
        }

        public virtual void RemoveKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            _track.RemoveKeyframeFromMedia(mediaId, keyframeId, keyframeType);
        }

        public virtual void RemoveAllKeyframesFromMedia(ObjectId mediaId, KeyframeType type)
        {
            _track.RemoveAllKeyframesFromMedia(mediaId, type);
        }

        public virtual void StartDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            _track.StartDurationDrag(mediaId, keyframeId, keyframeType);
        }

        public virtual void DurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, double newTime, bool isRightKeyframe)
        {
            _track.DurationDrag(mediaId, keyframeId, keyframeType, newTime, isRightKeyframe);
        }

        public virtual void EndDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            _track.EndDurationDrag(mediaId, keyframeId, keyframeType);
        }

        /// <summary>
        /// Ordinary drags go straight to the track. On the selection line only audio-level
        /// keyframes are handled, and any other type returns without starting a drag.
        /// </summary>
        public virtual void StartKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool draggingSelectionLine = false)
        {
            if (!draggingSelectionLine)
            {
                _track.StartKeyframeDrag(mediaId, keyframeId, keyframeType);
                return;
            }
            if (keyframeType == KeyframeType.AudioLevel)
            {
                var mediaVm = _mediaProvider.MediaFromId(mediaId);
                if (mediaVm == null)
                    return;
                // The as-cast leaves the property null when the id does not resolve to an
                // audio-level keyframe view model, but the range-selection drag below still
                // starts.
                AudioKeyframeBeingDragged = mediaVm.KeyframeWithId(keyframeId, KeyframeType.AudioLevel) as AudioLevelKeyframeViewModel;
                long selectionLeftOffset, selectionEnd;
                // Example: clip from frame 100 to 150 with the selection at 120..200 gives offset
                // 120 and end 150, so the length sent is 30.
                ClampTimelineRangeSelectionToMedia(mediaVm, out selectionLeftOffset, out selectionEnd);
                // This range is clamped to the clip, as in StartDoubleKeyframeRangeDrag.
                var selectionLength = selectionEnd - selectionLeftOffset;

                _track.StartDoubleKeyframeRangeSelectionDrag(mediaId, KeyframeType.AudioLevel, selectionLeftOffset, selectionLength);
            }
        }

        public virtual void KeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime)
        {
            _track.KeyframeDrag(mediaId, keyframeId, keyframeType, newTime);
        }

        /// <summary>
        /// In the selection branch newTime and keyframeType are ignored, and the work always
        /// applies to audio-level keyframes.
        /// </summary>
        public void DoubleKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime, double newValue, bool draggingPlayheadSelection)
        {
            if (draggingPlayheadSelection)
            {
                var mediaVm = _mediaProvider.MediaFromId(mediaId);
                if (mediaVm == null)
                    return;
                var keyframeBeingDraggedVm = mediaVm.KeyframeWithId(keyframeId, KeyframeType.AudioLevel) as AudioLevelKeyframeViewModel;
                if (keyframeBeingDraggedVm == null)
                    return;
                // The delta is measured from the dragged keyframe's current value. Example: it
                // holds 0.5 and the pointer gives 0.7, so every audio keyframe in the selection
                // gets +0.2.
                var delta = newValue - keyframeBeingDraggedVm.KeyframeValue;
                ChangeValueOfAudioKeyframesWithinPlayheadSelection(mediaId, delta);
                return;
            }
            _track.DoubleKeyframeDrag(mediaId, keyframeId, keyframeType, newTime, newValue);
        }

        public virtual void EndKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            // The tracked audio keyframe is cleared after the track ends the drag, whichever kind
            // of drag it was.
            _track.EndKeyframeDrag(mediaId, keyframeId, keyframeType);
            AudioKeyframeBeingDragged = null;
        }

        public void StartDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, DoubleKeyframeViewModel keyframeBeingDragged, bool draggingAudioSelectionLine)
        {
            // The flag is stored before branching. A selection-line call for a non-audio type
            // starts nothing on the track, yet the later end call will still take the selection
            // path.
            _rangeDragOnSelectionLine = draggingAudioSelectionLine;
            if (!draggingAudioSelectionLine)
            {
                _track.StartDoubleKeyframeRangeDrag(mediaId, keyframeType);
                return;
            }

            if (keyframeType == KeyframeType.AudioLevel)
            {
                var mediaVm = _mediaProvider.MediaFromId(mediaId);
                if (mediaVm != null)
                {
                    long globalStart, globalEnd;
                    ClampTimelineRangeSelectionToMedia(mediaVm, out globalStart, out globalEnd);

                    _track.StartDoubleKeyframeRangeSelectionDrag(mediaId, KeyframeType.AudioLevel, globalStart, globalEnd - globalStart);
                }
            }
        }

        public void DoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, ObjectId leftId, ObjectId rightId, double delta, bool draggingAudioSelectionLine)
        {
            if (draggingAudioSelectionLine)
            {
                var mediaVm = _mediaProvider.MediaFromId(mediaId);
                if (mediaVm != null)
                {
                    long globalStart, globalEnd;
                    // The clamp is recomputed on every drag step from the current playhead
                    // selection, so a selection that changes mid-drag changes the range sent to
                    // the track.
                    ClampTimelineRangeSelectionToMedia(mediaVm, out globalStart, out globalEnd);

                    _track.DragDoubleKeyframeRangeSelectionForMedia(mediaId, keyframeType, globalStart, globalEnd - globalStart, delta);
                }
            }
            else
            {
                _track.DragDoubleKeyframeRangeForMedia(mediaId, keyframeType, leftId, rightId, delta);
            }
        }

        /// <summary>
        /// Keyframe times are relative to the clip, so each is offset by the clip's StartTime. The
        /// result is compared, both ends inclusive, against the selection bounds converted into the
        /// parent mixer's time. Example: StartTime 100 and keyframe time 20 give 120, which is kept
        /// for mixer bounds 100..150. Unknown media gives null, not an empty sequence.
        /// </summary>
        public IEnumerable<AudioLevelKeyframeViewModel> AudioKeyframesInRange(ObjectId mediaId, long globalStartFrame, long globalEndFrame)
        {
            var media = _mediaProvider.MediaFromId(mediaId);
            if (media == null)
                return null;
            var mixerStartFrame = _mediaProvider.GlobalTimeToMixerTime(globalStartFrame, media.ParentMixerId);
            var mixerEndFrame = _mediaProvider.GlobalTimeToMixerTime(globalEndFrame, media.ParentMixerId);
            var keyframes = media.AudioLevelKeyframeList.Where(keyframe => { return media.StartTime + keyframe.KeyframeTime >= mixerStartFrame && media.StartTime + keyframe.KeyframeTime <= mixerEndFrame; });
            // The Where result is lazy. The filter runs again on each enumeration, against the
            // keyframe list as it is at that moment.
            return keyframes;
        }

        public void EndDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, bool continueDrag)
        {
            // The branch follows the flag given when the drag started, so the track ends the
            // same drag it began.
            if (_rangeDragOnSelectionLine)
            {
                // continueDrag is passed only on the selection-line path. The ordinary range end
                // takes the media id and type instead.
                _track.EndDoubleKeyframeRangeSelectionDrag(continueDrag);
            }
            else
            {
                _track.EndDoubleKeyframeRangeDrag(mediaId, keyframeType);
            }

            AudioKeyframeBeingDragged = null;
        }


        public virtual void SetKeyframeIsSelected(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool selected, bool multiple)
        {
            _track.SetKeyframeIsSelected(mediaId, keyframeId, keyframeType, selected, multiple);
        }

        public virtual void ActivateKeyframe(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType)
        {
            _track.ActivateKeyframe(mediaId, keyframeId, keyframeType);
        }

        public virtual void EditKeyframe(TabViewTypes tabViewName, ObjectId mediaId, ObjectId keyframeId)
        {
            _track.SwitchViewAndEdit(tabViewName, mediaId, keyframeId);
        }

        /// <summary>
        /// True only when the selected zooms include at least one Linear and at least one
        /// EaseInEaseOut. Other interpolater values are ignored, and no selection or a single one
        /// gives false.
        /// </summary>
        public bool AreMultipleKeyframesWithDifferentInterpolatersSelected
        {
            get
            {
                var hasLinear = false;
                var hasEaseInEaseOut = false;
                foreach (var selectedKeyframe in _mediaProvider.getAllSelectedZooms())
                {
                    var interpolater = selectedKeyframe.CurrentInterpolater;
                    if (interpolater == ZoomObjectViewModel.Interpolater.Linear)
                    {
                        hasLinear = true;
                    }
                    else if (interpolater == ZoomObjectViewModel.Interpolater.EaseInEaseOut)
                    {
                        hasEaseInEaseOut = true;
                    }
                    // Once both kinds have been seen the answer cannot change, so the loop stops
                    // early.
                    if (hasEaseInEaseOut)
                    {
                        if (hasLinear)
                            break;
                    }
                }

                return (hasLinear && hasEaseInEaseOut);
            }
        }

        /// <summary>
        /// Uses the whole playhead selection rather than the clip-clamped range. Because
        /// AudioKeyframesInRange draws only from this clip's list, keyframes outside the clip never
        /// appear.
        /// </summary>
        void ChangeValueOfAudioKeyframesWithinPlayheadSelection(ObjectId mediaId, double delta)
        {
            var keyframes = AudioKeyframesInRange(mediaId, _playheadInfoProvider.SelectionStartFrame, _playheadInfoProvider.SelectionEndFrame);
            if (keyframes == null)
                return;
            foreach (var keyframe in keyframes)
            {
                // The keyframe's own stored time is passed back, so only its value changes. Each
                // keyframe is moved by the same delta from the value it holds when it is reached.
                _track.DoubleKeyframeDrag(mediaId, keyframe.Id, KeyframeType.AudioLevel, Convert.ToInt64(keyframe.KeyframeTimeNoAdjust),
                                          keyframe.KeyframeValue + delta);
            }
        }

        /// <summary>
        /// Gives the overlap of the clip and the playhead selection in global frames. Example: clip
        /// GlobalStartTime 100 and Duration 50 span 100..150. A selection of 120..200 yields
        /// 120..150. If the two do not overlap, the end comes out below the start.
        /// </summary>
        void ClampTimelineRangeSelectionToMedia(MediaViewModelBase mvmb, out long globalStartTime, out long globalEndTime)
        {
            var globalStart = mvmb.GlobalStartTime;
            var globalEnd = globalStart + mvmb.Duration;
            var selectionStart = _playheadInfoProvider.SelectionStartFrame;
            var selectionEnd = _playheadInfoProvider.SelectionEndFrame;

            globalStartTime = Math.Max(globalStart, selectionStart);
            globalEndTime = Math.Min(globalEnd, selectionEnd);
        }

    #region Event Handlers
        public void DoubleKeyframeAddedHandler(object sender, DoubleKeyframeAddedEventArgs args)
        {
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            // Only audio-level keyframes get a view model here, and other double keyframe types
            // are ignored.
            if (args.KeyframeType == KeyframeType.AudioLevel)
            {
                var kf = new AudioLevelKeyframeViewModel(this, mvmb, _pixelsPerFrameProvider, mvmb)
                {
                    ParentMediaId = args.MediaId,
                    KeyframeTime = args.Time,
                    ParameterTime = args.ParameterTime,
                    Id = args.KeyframeId,
                    KeyframeValue = args.Value
                };
                // Audio keyframes go through the media's AddAudioLevelKeyframe method, while
                // cursor and zoom keyframes below are appended to their lists directly.
                mvmb.AddAudioLevelKeyframe(kf);
            }
        }

        public void CursorKeyframeAddedHandler(object sender, CursorEffectAddedEventArgs args)
        {
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            // Cursor keyframes carry a lead-in length but no value, unlike the audio keyframes
            // built above.
            var kf = new CursorKeyframeViewModel(this, mvmb, _pixelsPerFrameProvider)
            {
                ParentMediaId = args.MediaId,
                KeyframeTime = args.Time,
                Id = args.KeyframeId,
                LeadInDuration = args.LeadInLength
            };
            mvmb.CursorKeyframeList.Add(kf);
        }

        public void ZoomPanAddedHandler(object sender, ZoomPanAddedEventArgs args)
        {
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            var kf = new ZoomObjectViewModel(this, mvmb, _pixelsPerFrameProvider, _timelineCommandProvider)
            {
                ParentMediaId = args.MediaId,
                KeyframeTime = args.Time,
                LeadInDuration = args.LeadInLength,
                Id = args.KeyframeId
            };

            mvmb.ZoomList.Add(kf);
            // The interpolater notification is raised only after the zoom is in the media's list,
            // so the new keyframe gets one without any change event from the track.
            kf.TriggerInterpolaterChanged();
        }

        /// <summary>
        /// Sends the ids of every selected zoom the media provider reports in a single track call.
        /// The interpolater goes as its enum name string.
        /// </summary>
        public void SetInterpolater(ZoomObjectViewModel.Interpolater newInterpolater)
        {
            var trackIdList = new List<ObjectId>();
            foreach (var selectedZoom in _mediaProvider.getAllSelectedZooms())
            {
                trackIdList.Add(selectedZoom.Id);
            }
            _track.SetInterpolaterOnKeyframe(trackIdList, newInterpolater.ToString());
        }

        public ZoomObjectViewModel.Interpolater GetInterpolaterOnKeyframe(ObjectId mediaID, ObjectId keyframeID)
        {
            // The track stores the interpolater as a string, and ToInterpolater turns it back into
            // the enum that SetInterpolater wrote as ToString.
            return ZoomObjectViewModel.ToInterpolater(_track.GetInterpolaterOnKeyframe(mediaID, keyframeID));
        }

        /// <summary>
        /// Media that cannot be found counts as unlocked.
        /// </summary>
        public bool IsMediaLocked(ObjectId mediaID)
        {
            var mvmb = _mediaProvider.MediaFromId(mediaID);
            if (mvmb == null)
                return false;
            return mvmb.IsLocked;
        }

        void ZoomPanChangedHandler(object sender, ZoomPanChangedEventArgs args)
        {
            var kf = KeyframeWithId(args.MediaId, args.ZoomPanId, KeyframeType.Zoom) as ZoomObjectViewModel;
            if (kf == null)
                return;

            // Time and lead-in are always copied. The value notification fires only when the event
            // reports a value change.
            kf.KeyframeTime = args.Time;
            kf.LeadInDuration = args.LeadInLength;

            if (args.ValueChanged)
                kf.TriggerValueChanged();
        }

        void ZoomPanInterpolaterChangedHandler(object sender, ZoomPanInterpolaterChangedEventArgs args)
        {
            var kf = KeyframeWithId(args.MediaId, args.ZoomPanId, KeyframeType.Zoom) as ZoomObjectViewModel;
            if (kf == null)
                return;

            // This handler refreshes only the time before raising the interpolater notification,
            // and the lead-in is left as it is.
            kf.KeyframeTime = args.Time;
            kf.TriggerInterpolaterChanged();
        }

        void CursorEffectChangedHandler(object sender, CursorEffectChangedEventArgs args)
        {
            var kf = KeyframeWithId(args.MediaId, args.CursorEffectId, KeyframeType.CursorEffect) as CursorKeyframeViewModel;
            if (kf == null)
                return;

            kf.KeyframeTime = args.Time;
            kf.LeadInDuration = args.LeadInLength;

            if (args.ValueChanged)
                kf.TriggerValueChanged();
        }

        void KeyframeRemovedHandler(object sender, KeyframeRemovedEventArgs args)
        {
            // An unknown media id is ignored, so a removal for a clip that has no view model does
            // nothing.
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            //Remove keyframe from the model.
            mvmb.RemoveKeyframe(args.KeyframeId, args.KeyframeType);
        }

        void KeyframeMovedHandler(object sender, KeyframeMovedEventArgs args)
        {
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            // Handles any keyframe type. The waveform layout is redone only when the keyframe was
            // found and its time changed.
            var kf = mvmb.KeyframeWithId(args.KeyframeId, args.KeyframeType) as KeyframeViewModel;
            if (kf != null)
            {
                kf.KeyframeTime = args.Time;
                mvmb.UpdateWaveformLayout();
            }
        }

        void DoubleKeyframeChangedHandler(object sender, DoubleKeyframeChangedEventArgs args)
        {
            var mvmb = MediaWithId(args.MediaId);

            if (mvmb == null)
                return;

            var kf = mvmb.KeyframeWithId(args.KeyframeId, args.KeyframeType) as DoubleKeyframeViewModel;
            if (kf == null)
                return;

            // KeyframeTime takes the event's ParametricTime, while ParameterTime is copied from
            // its own field.
            kf.KeyframeValue = args.Value;
            kf.KeyframeTime = args.ParametricTime;
            kf.ParameterTime = args.ParameterTime;

            // The layout refresh is skipped while the event reports trimming. The value and times
            // are still updated.
            if (!args.IsTrimming)
                mvmb.UpdateWaveformLayout();
        }

    #endregion
    }
}
