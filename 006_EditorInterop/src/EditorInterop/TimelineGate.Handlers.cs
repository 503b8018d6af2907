/*
 * Turns native timeline callbacks into managed events. Each handler copies its raw arguments into
 * a fresh event-args object and then raises the matching event, so subscribers never touch native
 * memory. Ids are cast to ObjectId, and strings are converted through Module1. Vector arguments
 * are walked from _First up to but not including _Mylast. The mixer-added handler also hands the
 * new reporter pointer to the mixer gate before raising its event. SetAllCallbackers gives all
 * delegate fields to the project manager in one call, and each Clear method asks the engine to
 * drop the callbacks held by one named reporter or behaviour.
 */
using System;
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The timeline's callbacks that carry native data, turned into its events, and the detaching of
    /// the callbacks from the engine.
    /// </summary>
    public partial class TimelineGate
    {
        /// <summary>
        /// Runs on the engine's mixer-added callback; newReporter is passed on as an untyped
        /// pointer and is never read here.
        /// </summary>
        unsafe private void MixerAddedHandler(int mixerId, boost.jf* newReporter)
        {
            MixerEventArgs ea = new MixerEventArgs();
            ea.MixerId = (ObjectId) mixerId;
            // The new mixer's reporter goes to the mixer gate, as a stitched media's does.
            var baseStarGate = _BaseStarGate.Target as BaseStarGate;
            // If the gate reference does not yield a BaseStarGate (its target is null or of
            // another type), the reporter is not handed on, but the MixerAdded event below is
            // still raised.
            if (baseStarGate != null)
                baseStarGate.GetMixerGate().SetReporter((void*) newReporter);
            raise_MixerAdded(this, ea);
        }

        /// <summary>
        /// Copies the seven state fields one by one, so a field added to EditingStateInfo is not
        /// forwarded until a line for it is added here too.
        /// </summary>
        private void EditingStateChangedHandler(EditorMediaLib.EditingStateInfo editingStateInfo)
        {
            EditingStateChangedEventArgs ea = new EditingStateChangedEventArgs();
            ea.AudioEditingState = editingStateInfo.AudioEditingState;
            ea.MarkerEditingState = editingStateInfo.MarkerEditingState;
            ea.CaptionEditingState = editingStateInfo.CaptionEditingState;
            ea.ProjectLoadingState = editingStateInfo.ProjectLoadingState;
            ea.TransitionDraggingState = editingStateInfo.TransitionDraggingState;
            ea.TimelineEnabledState = editingStateInfo.TimelineEnabledState;
            ea.QuizEditingState = editingStateInfo.QuizEditingState;
            raise_EditingStateChanged(this, ea);
        }

        unsafe private void WaveFormLoadedHandler(int waveformId, double startTime, double duration, double* peaks, int peakCount)
        {
            WaveFormLoadEventArgs ea = new WaveFormLoadEventArgs();
            ea.WaveformId = (ObjectId) waveformId;
            // Both times are truncated toward zero by the long cast, and the end is taken from the
            // summed double: start 1.6 and duration 1.6 give StartTime 1 and EndTime 3, not 1 + 1
            // = 2.
            ea.StartTime = (long) startTime;
            ea.EndTime = (long) (startTime + duration);
            // The peaks are copied, since the native buffer lives only during the call.
            ea.Peaks = new double[peakCount];
            // peakCount bounds the read. A count of zero gives an empty array, and a negative
            // count makes the array allocation above throw before the event is raised.
            for (int i = 0; i < peakCount; i++)
                ea.Peaks[i] = peaks[i];
            raise_WaveFormLoaded(this, ea);
        }

        unsafe private void MediaDurationRequestHandler(std.IntVector* mediaIds)
        {
            MediaDurationRequestEventArgs ea = new MediaDurationRequestEventArgs();
            ea.MediaIds = new List<ObjectId>();
            // The walk is half-open, so an empty vector (_First equal to _Mylast) gives an empty
            // list, and a vector of three ints gives three ids in native order.
            for (int* id = mediaIds->_First; id < mediaIds->_Mylast; id++)
                ea.MediaIds.Add((ObjectId) (*id));
            raise_MediaDurationRequest(this, ea);
        }

        unsafe private void HotkeyUpdateHandler(std.HotkeyInfoVector* hotkeyInfos)
        {
            HotkeyUpdateEventArgs ea = new HotkeyUpdateEventArgs();
            ea.HotkeyInfo = new List<HotkeyEventArgs>();
            // Uses the same half-open walk as the media ids. Each entry's type is cast to the
            // HotkeyType value with the same number, and its wide string is turned into a managed
            // string.
            for (EditorMediaLib.HotkeyInfo* info = hotkeyInfos->_First; info < hotkeyInfos->_Mylast; info++)
            {
                HotkeyEventArgs hotkey = new HotkeyEventArgs();
                hotkey.HotkeyType = (HotkeyType) info->HotkeyType;
                hotkey.HotkeyString = Module1.WideStringToManaged(&info->HotkeyString);
                ea.HotkeyInfo.Add(hotkey);
            }
            raise_HotkeyUpdate(this, ea);
        }

        /// <summary>
        /// Marker and quiz handlers share the four parameter args types, so only the raise call
        /// tells a marker from a quiz; each handler must keep its own raise method.
        /// </summary>
        unsafe private void MarkerAddedToTimelineHandler(int markerID, long position, std.NarrowString* text)
        {
            ParameterAddedToTimelineEventArgs ea = new ParameterAddedToTimelineEventArgs();
            ea.ParamId = (ObjectId) markerID;
            ea.ParamTime = position;
            // Added callbacks carry narrow strings and changed callbacks carry wide strings, so
            // each handler uses the converter that matches its parameter's string type.
            ea.ParamText = Module1.NarrowStringToManaged(text);
            raise_MarkerAddedToTimeline(this, ea);
        }

        unsafe private void MarkerChangedHandler(int markerId, long position, std.WideString* text)
        {
            ParameterChangedOnTimelineEventArgs ea = new ParameterChangedOnTimelineEventArgs();
            ea.ParamId = (ObjectId) markerId;
            ea.ParamTime = position;
            ea.ParamText = Module1.WideStringToManaged(text);
            raise_MarkerChangedOnTimeline(this, ea);
        }

        /// <summary>
        /// The media-scoped variants fill the same id, time and text fields as the timeline ones
        /// and add the owning media id.
        /// </summary>
        unsafe private void MarkerAddedToMediaHandler(int mediaId, int markerID, long position, std.NarrowString* text)
        {
            ParameterAddedToMediaEventArgs ea = new ParameterAddedToMediaEventArgs();
            ea.MediaId = (ObjectId) mediaId;
            ea.ParamId = (ObjectId) markerID;
            ea.ParamTime = position;
            ea.ParamText = Module1.NarrowStringToManaged(text);
            raise_MarkerAddedToMedia(this, ea);
        }

        unsafe private void MarkerChangedOnMediaHandler(int mediaId, int markerId, long position, std.WideString* text)
        {
            ParameterChangedOnMediaEventArgs ea = new ParameterChangedOnMediaEventArgs();
            ea.MediaId = (ObjectId) mediaId;
            ea.ParamId = (ObjectId) markerId;
            ea.ParamTime = position;
            ea.ParamText = Module1.WideStringToManaged(text);
            raise_MarkerChangedOnMedia(this, ea);
        }

        /// <summary>
        /// Same shape as MarkerAddedToTimelineHandler; only the quiz event that is raised differs.
        /// </summary>
        unsafe private void QuizAddedToTimelineHandler(int quizID, long position, std.NarrowString* text)
        {
            ParameterAddedToTimelineEventArgs ea = new ParameterAddedToTimelineEventArgs();
            ea.ParamId = (ObjectId) quizID;
            ea.ParamTime = position;
            ea.ParamText = Module1.NarrowStringToManaged(text);
            raise_QuizAddedToTimeline(this, ea);
        }

        unsafe private void QuizAddedToMediaHandler(int mediaId, int quizID, long position, std.NarrowString* text)
        {
            ParameterAddedToMediaEventArgs ea = new ParameterAddedToMediaEventArgs();
            ea.MediaId = (ObjectId) mediaId;
            ea.ParamId = (ObjectId) quizID;
            ea.ParamTime = position;
            ea.ParamText = Module1.NarrowStringToManaged(text);
            raise_QuizAddedToMedia(this, ea);
        }

        /// <summary>
        /// Takes a wide string like MarkerChangedHandler and raises the quiz-on-timeline changed
        /// event.
        /// </summary>
        unsafe private void QuizChangedHandler(int quizId, long position, std.WideString* text)
        {
            ParameterChangedOnTimelineEventArgs ea = new ParameterChangedOnTimelineEventArgs();
            ea.ParamId = (ObjectId) quizId;
            ea.ParamTime = position;
            ea.ParamText = Module1.WideStringToManaged(text);
            raise_QuizChangedOnTimeline(this, ea);
        }

        /// <summary>
        /// Carries both the media id and the quiz id, mirroring MarkerChangedOnMediaHandler.
        /// </summary>
        unsafe private void QuizChangedOnMediaHandler(int mediaId, int quizId, long position, std.WideString* text)
        {
            ParameterChangedOnMediaEventArgs ea = new ParameterChangedOnMediaEventArgs();
            ea.MediaId = (ObjectId) mediaId;
            ea.ParamId = (ObjectId) quizId;
            ea.ParamTime = position;
            ea.ParamText = Module1.WideStringToManaged(text);
            raise_QuizChangedOnMedia(this, ea);
        }

        // Each detaches this gate's callbacks from one of the engine's reporters or behaviours.
        private void ClearTimelineReporterCallbacks() { Engine.Call("TimelineReporter", "ClearCallbacks"); }
        private void ClearWaveFormLoaderCacheCallbacks() { Engine.Call("WaveformLoaderCache", "ClearCallbacks"); }
        private void ClearThumbnailLoaderCallbacks() { Engine.Call("IThumbnailLoader", "ClearCallbacks"); }
        private void ClearPlayheadReporterCallbacks() { Engine.Call("PlayHeadReporter", "ClearCallbacks"); }
        private void ClearPlayStateReporterCallbacks() { Engine.Call("PlayStateReporter", "ClearCallbacks"); }
        private void ClearCommandHistoryReporterCallbacks() { Engine.Call("CommandHistoryReporter", "ClearCallbacks"); }
        private void ClearTimelineZoomBehaviorCallbacks() { Engine.Call("ITimelineZoomBehavior", "ClearCallbacks"); }
        private void ClearClipSpeedBehaviorCallbacks() { Engine.Call("IClipSpeedBehavior", "ClearCallbacks"); }
        private void ClearExtendFrameBehaviorCallbacks() { Engine.Call("IExtendFrameBehavior", "ClearCallbacks"); }
        private void ClearSpeechToTextBehaviorCallbacks() { Engine.Call("ISpeechToTextBehavior", "ClearCallbacks"); }
        private void ClearSmartFocusBehaviorCallbacks() { Engine.Call("ISmartFocusBehavior", "ClearCallbacks"); }
        private void ClearTimelineMarkerReporterCallbacks() { Engine.Call("MarkerReporter", "ClearCallbacks"); }
        private void ClearTimelineQuizReporterCallbacks() { Engine.Call("QuizReporter", "ClearCallbacks"); }
        /// <summary>
        /// The double-click-on-media callbacks are cleared through the ITabSwitchAndFocusBehavior
        /// target, not through a name built from the method's own.
        /// </summary>
        private void ClearDoubleClickOnMediaCallbacks() { Engine.Call("ITabSwitchAndFocusBehavior", "ClearCallbacks"); }
        private void ClearConfigBehaviorCallbacks() { Engine.Call("IConfigBehavior", "ClearCallbacks"); }
        private void ClearClipboardBehaviorCallbacks() { Engine.Call("IClipboardBehavior", "ClearCallbacks"); }

        /// <summary>
        /// Hands every timeline callback to the engine's reporters and behaviours; the reverse of
        /// CleanUpAllCallbackers.
        /// </summary>
        unsafe private void SetAllCallbackers()
        {
            // All delegates go in one call after the project manager and its label. The arguments
            // are positional, so a new callback must be placed where HandCallbacks expects it, and
            // a misplaced one would be bound to the wrong native slot.
            HandCallbacks(getProjectManager(), "ProjectManager",
                _timelineDurationChangedDelegate, _timelinePlayStateChangedDelegate,
                _mixerAddedDelegate, _mixerRemovedDelegate, _playheadChangedDelegate,
                _selectedRangeChangedDelegate, _playheadSelectorsAttachedDelegate,
                _editingStateChangedDelegate, _suppressParameterTextChangedDelegate,
                _brandNewMediaBeingAddedChangedDelegate, _mediaBeingAddedChangedDelegate,
                _mediaElementSelectionChangedDelegate, _keyframeSelectionChangedDelegate,
                _waveFormLoadedDelegate, _thumbnailLoadedDelegate,
                _parameterThumbnailLoadedDelegate, _timelineZoomRequestDelegate,
                _clipSpeedRequestDelegate, _mediaDurationRequestDelegate, _hotkeyUpdateDelegate,
                _configBoolUpdateDelegate, _speechToTextRequestDelegate,
                _smartFocusRequestDelegate, _doubleClickOnMediaDelegate,
                _markerAddedToTimelineDelegate, _markerRemovedFromTimelineDelegate,
                _markerChangedDelegate, _markerMovedDeletegate, _markerAddedToMediaDelegate,
                _markerRemovedFromMediaDelegate, _markerChangedOnMediaDelegate,
                _markerMovedOnMediaDelegate, _markerSelectionChangedDelegate,
                _mediaMarkerSelectionChangedDelegate, _quizAddedToTimelineDelegate,
                _quizAddedToMediaDelegate, _quizMovedDeletegate, _quizMovedOnMediaDelegate,
                _quizRemovedFromTimelineDelegate, _quizChangedDelegate,
                _quizRemovedFromMediaDelegate, _quizChangedOnMediaDelegate,
                _quizSelectionChangedDelegate, _mediaQuizSelectionChangedDelegate,
                _commandHistoryChangedDelegate, _copyPasteErrorDelegate);
        }
    }
}
