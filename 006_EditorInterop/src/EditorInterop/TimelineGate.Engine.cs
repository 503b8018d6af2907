/*
 * Forwards each ITimeline member to the native engine by interface name and member name. Void
 * members go through Call, members that return a value go through Query typed as their return
 * type, and arguments go across in declared order. The gate keeps no state of its own apart from
 * the project manager pointer held by its base class.
 */
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The managed-to-native half of the gate: each ITimeline call goes on to the editor's engine.
    /// </summary>
    public partial class TimelineGate
    {
        /// <summary>
        /// IsReady is true once a project manager is set and false again after it is cleared. No
        /// other member tests it, so callers check it before using the gate.
        /// </summary>
        public virtual bool IsReady { get { unsafe { return getProjectManager() != null; } } }
        /// <summary>
        /// The member name is sent through nameof, so renaming a method here also changes the name
        /// the engine receives.
        /// </summary>
        public virtual void AddMarkerToMedia(ObjectId mediaId, long time) { Engine.Call("ITimeline", nameof(AddMarkerToMedia), mediaId, time); }
        /// <summary>
        /// Marker and quiz calls come in pairs: the OnMedia form names the media by ObjectId, and
        /// the OnTimeline form acts on the timeline itself.
        /// </summary>
        public virtual void AddMarkerToTimeline(long time) { Engine.Call("ITimeline", nameof(AddMarkerToTimeline), time); }
        public virtual void AddQuizToMedia(ObjectId mediaId, long time) { Engine.Call("ITimeline", nameof(AddQuizToMedia), mediaId, time); }
        public virtual void AddQuizToTimeline(long time) { Engine.Call("ITimeline", nameof(AddQuizToTimeline), time); }
        /// <summary>
        /// Each Can query has an action with a matching name. The gate does not tie the two
        /// together, so an action is sent whatever the query last answered.
        /// </summary>
        public virtual void AddSelectionToLibrary() { Engine.Call("ITimeline", nameof(AddSelectionToLibrary)); }
        public virtual void AddZoomPanKeyFrame() { Engine.Call("ITimeline", nameof(AddZoomPanKeyFrame)); }
        public virtual void ApplySmartFocus() { Engine.Call("ITimeline", nameof(ApplySmartFocus)); }
        public virtual void ApplySmartFocusToTimeline() { Engine.Call("ITimeline", nameof(ApplySmartFocusToTimeline)); }
        /// <summary>
        /// Attaching the selection's start and its end are set by separate calls, each with its own
        /// flag.
        /// </summary>
        public virtual void AttachSelectionEndToPlayhead(bool attach) { Engine.Call("ITimeline", nameof(AttachSelectionEndToPlayhead), attach); }
        public virtual void AttachSelectionStartToPlayhead(bool attach) { Engine.Call("ITimeline", nameof(AttachSelectionStartToPlayhead), attach); }
        /// <summary>
        /// Query returns the engine's reply typed as bool; nothing is checked or cached here.
        /// </summary>
        public virtual bool CanAddSelectionToLibrary() { return Engine.Query<bool>("ITimeline", nameof(CanAddSelectionToLibrary)); }
        public virtual bool CanApplySmartFocus() { return Engine.Query<bool>("ITimeline", nameof(CanApplySmartFocus)); }
        public virtual bool CanApplySmartFocusToTimeline() { return Engine.Query<bool>("ITimeline", nameof(CanApplySmartFocusToTimeline)); }
        public virtual bool CanCopyAtPlayheadPosition() { return Engine.Query<bool>("ITimeline", nameof(CanCopyAtPlayheadPosition)); }
        public virtual bool CanCutAtPlayheadPosition() { return Engine.Query<bool>("ITimeline", nameof(CanCutAtPlayheadPosition)); }
        public virtual bool CanGroupSelectedItems() { return Engine.Query<bool>("ITimeline", nameof(CanGroupSelectedItems)); }
        public virtual bool CanPasteAtPlayheadPosition() { return Engine.Query<bool>("ITimeline", nameof(CanPasteAtPlayheadPosition)); }
        public virtual bool CanPasteVisualProperties() { return Engine.Query<bool>("ITimeline", nameof(CanPasteVisualProperties)); }
        public virtual bool CanRemoveAllKeyframes() { return Engine.Query<bool>("ITimeline", nameof(CanRemoveAllKeyframes)); }
        public virtual bool CanSplitAllAtPlayheadPosition() { return Engine.Query<bool>("ITimeline", nameof(CanSplitAllAtPlayheadPosition)); }
        public virtual bool CanSplitAtPlayheadPosition() { return Engine.Query<bool>("ITimeline", nameof(CanSplitAtPlayheadPosition)); }
        public virtual bool CanStitchSelectedItems() { return Engine.Query<bool>("ITimeline", nameof(CanStitchSelectedItems)); }
        public virtual bool CanUngroupSelectedItems() { return Engine.Query<bool>("ITimeline", nameof(CanUngroupSelectedItems)); }
        public virtual bool CanUnlinkAnySelected() { return Engine.Query<bool>("ITimeline", nameof(CanUnlinkAnySelected)); }
        /// <summary>
        /// The new text goes across as given; an empty or null string is not filtered out here.
        /// </summary>
        public virtual void ChangeMarkerTextOnMedia(ObjectId mediaId, ObjectId markerId, string newText) { Engine.Call("ITimeline", nameof(ChangeMarkerTextOnMedia), mediaId, markerId, newText); }
        public virtual void ChangeMarkerTextOnTimeline(ObjectId markerId, string newText) { Engine.Call("ITimeline", nameof(ChangeMarkerTextOnTimeline), markerId, newText); }
        /// <summary>
        /// The whole list of ids goes across as one argument, with a single duration that applies
        /// to all of them.
        /// </summary>
        public virtual void ChangeMediaDuration(List<ObjectId> mediaIds, double duration) { Engine.Call("ITimeline", nameof(ChangeMediaDuration), mediaIds, duration); }
        /// <summary>
        /// ChangeProperties sends the same PropertySpec type that GetPropertySpec reads back from
        /// the engine.
        /// </summary>
        public virtual void ChangeProperties(PropertySpec spec) { Engine.Call("ITimeline", nameof(ChangeProperties), spec); }
        public virtual void ChangeTransitionStyle(bool fullOverlap) { Engine.Call("ITimeline", nameof(ChangeTransitionStyle), fullOverlap); }
        public virtual void ClearMarkerSelection() { Engine.Call("ITimeline", nameof(ClearMarkerSelection)); }
        public virtual void ClearMediaSelection() { Engine.Call("ITimeline", nameof(ClearMediaSelection)); }
        public virtual void ClearQuizSelection() { Engine.Call("ITimeline", nameof(ClearQuizSelection)); }
        /// <summary>
        /// The control is named by a string, and focus tells whether it gained or lost focus.
        /// </summary>
        public virtual void ControlFocusedHandler(string control, bool focus) { Engine.Call("ITimeline", nameof(ControlFocusedHandler), control, focus); }
        public virtual void CopyAtPlayheadPosition() { Engine.Call("ITimeline", nameof(CopyAtPlayheadPosition)); }
        /// <summary>
        /// Copying takes the source media by id, while pasting takes no argument.
        /// </summary>
        public virtual void CopyVisualProperties(ObjectId mediaId) { Engine.Call("ITimeline", nameof(CopyVisualProperties), mediaId); }
        public virtual void CutAtPlayheadPosition() { Engine.Call("ITimeline", nameof(CutAtPlayheadPosition)); }
        /// <summary>
        /// The whole DCContext goes across in one call, so the engine decides what the double click
        /// means.
        /// </summary>
        public virtual void DoubleClickOccurred(DCContext dcContext) { Engine.Call("ITimeline", nameof(DoubleClickOccurred), dcContext); }
        public virtual void DragFinished() { Engine.Call("ITimeline", nameof(DragFinished)); }
        /// <summary>
        /// StartDrag, UpdateDrag, EndDrag and DragFinished are separate calls. No drag state is
        /// kept between them here, so their order is set by the caller.
        /// </summary>
        public virtual void EndDrag(bool dragSuccess) { Engine.Call("ITimeline", nameof(EndDrag), dragSuccess); }
        /// <summary>
        /// Marker drags on media run from StartMarkerDragOnMedia through MarkerDragOnMedia to this
        /// call, and each step names the same media and marker.
        /// </summary>
        public virtual void EndMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId) { Engine.Call("ITimeline", nameof(EndMarkerDragOnMedia), mediaId, markerId); }
        public virtual void EndMarkerDragOnTimeline(ObjectId markerId) { Engine.Call("ITimeline", nameof(EndMarkerDragOnTimeline), markerId); }
        /// <summary>
        /// Quiz drags follow the same start, move and end pattern as marker drags, keyed by quiz id
        /// instead of marker id.
        /// </summary>
        public virtual void EndQuizDragOnMedia(ObjectId mediaId, ObjectId quizId) { Engine.Call("ITimeline", nameof(EndQuizDragOnMedia), mediaId, quizId); }
        public virtual void EndQuizDragOnTimeline(ObjectId quizId) { Engine.Call("ITimeline", nameof(EndQuizDragOnTimeline), quizId); }
        /// <summary>
        /// EndTextInput closes the text input that StartTextInput began on the same named control.
        /// </summary>
        public virtual void EndTextInput(string control) { Engine.Call("ITimeline", nameof(EndTextInput), control); }
        /// <summary>
        /// Only the message string reaches the engine; the exception object itself does not.
        /// </summary>
        public virtual void ExceptionCaught(string message) { Engine.Call("ITimeline", nameof(ExceptionCaught), message); }
        /// <summary>
        /// The config id picks which boolean setting the engine returns.
        /// </summary>
        public virtual bool GetBoolConfigValue(ConfigType id) { return Engine.Query<bool>("ITimeline", nameof(GetBoolConfigValue), id); }
        public virtual int GetClipSpeedForSelectedMedia() { return Engine.Query<int>("ITimeline", nameof(GetClipSpeedForSelectedMedia)); }
        public virtual void GetClipSpeedRangeLimitForSelectedMedia(out int minClipSpeed, out int maxClipSpeed, out long originalDuration) { minClipSpeed = default; maxClipSpeed = default; originalDuration = default; Engine.Call("ITimeline", nameof(GetClipSpeedRangeLimitForSelectedMedia)); }
        /// <summary>
        /// The snap point lists come back typed as IEnumerable&lt;SnapContext&gt;.
        /// GetInitialDragSnapPoints also sends a context and a snap radius.
        /// </summary>
        public virtual IEnumerable<SnapContext> GetDragSnapPointsAtTime(long time) { return Engine.Query<IEnumerable<SnapContext>>("ITimeline", nameof(GetDragSnapPointsAtTime), time); }
        public virtual IEnumerable<SnapContext> GetDragSnapPointsOnSelectedMedia() { return Engine.Query<IEnumerable<SnapContext>>("ITimeline", nameof(GetDragSnapPointsOnSelectedMedia)); }
        public virtual IEnumerable<SnapContext> GetInitialDragSnapPoints(SnapDragContext context, long snapRadius) { return Engine.Query<IEnumerable<SnapContext>>("ITimeline", nameof(GetInitialDragSnapPoints), context, snapRadius); }
        public virtual PropertySpec GetPropertySpec() { return Engine.Query<PropertySpec>("ITimeline", nameof(GetPropertySpec)); }
        public virtual void GroupSelectedItems() { Engine.Call("ITimeline", nameof(GroupSelectedItems)); }
        public virtual void InsertSpace() { Engine.Call("ITimeline", nameof(InsertSpace)); }
        /// <summary>
        /// This is a plain yes/no query with no argument; the selection is the engine's own.
        /// </summary>
        public virtual bool IsAnythingInPlayheadSelection() { return Engine.Query<bool>("ITimeline", nameof(IsAnythingInPlayheadSelection)); }
        /// <summary>
        /// The marker thumbnail request carries its size, while the media request carries only the
        /// id.
        /// </summary>
        public virtual void LoadThumbnailForMarker(ObjectId markerId, int thumbWidth, int thumbHeight) { Engine.Call("ITimeline", nameof(LoadThumbnailForMarker), markerId, thumbWidth, thumbHeight); }
        public virtual void LoadThumbnailForMedia(ObjectId mediaId) { Engine.Call("ITimeline", nameof(LoadThumbnailForMedia), mediaId); }
        /// <summary>
        /// LoadWaveform names the waveform by its own ObjectId, not by the media id.
        /// </summary>
        public virtual void LoadWaveform(ObjectId waveformId) { Engine.Call("ITimeline", nameof(LoadWaveform), waveformId); }
        /// <summary>
        /// The new time is sent as a long each time the marker moves.
        /// </summary>
        public virtual void MarkerDragOnMedia(ObjectId mediaId, ObjectId markerId, long newTime) { Engine.Call("ITimeline", nameof(MarkerDragOnMedia), mediaId, markerId, newTime); }
        public virtual void MarkerDragOnTimeline(ObjectId markerId, long newTime) { Engine.Call("ITimeline", nameof(MarkerDragOnTimeline), markerId, newTime); }
        public virtual void PasteAtPlayheadPosition() { Engine.Call("ITimeline", nameof(PasteAtPlayheadPosition)); }
        public virtual void PasteVisualProperties() { Engine.Call("ITimeline", nameof(PasteVisualProperties)); }
        /// <summary>
        /// The three ripple calls send no position at all, not even with the delta.
        /// </summary>
        public virtual void PlayheadRippleDragDelta() { Engine.Call("ITimeline", nameof(PlayheadRippleDragDelta)); }
        public virtual void PlayheadRippleDragEnd() { Engine.Call("ITimeline", nameof(PlayheadRippleDragEnd)); }
        public virtual void PlayheadRippleDragStart() { Engine.Call("ITimeline", nameof(PlayheadRippleDragStart)); }
        /// <summary>
        /// ProduceSelection sends no range; the engine uses its own current selection.
        /// </summary>
        public virtual void ProduceSelection() { Engine.Call("ITimeline", nameof(ProduceSelection)); }
        public virtual void QuizDragOnMedia(ObjectId mediaId, ObjectId quizId, long newTime) { Engine.Call("ITimeline", nameof(QuizDragOnMedia), mediaId, quizId, newTime); }
        public virtual void QuizDragOnTimeline(ObjectId quizId, long newTime) { Engine.Call("ITimeline", nameof(QuizDragOnTimeline), quizId, newTime); }
        /// <summary>
        /// Redo and Undo take no argument, so the engine owns the history.
        /// </summary>
        public virtual void Redo() { Engine.Call("ITimeline", nameof(Redo)); }
        public virtual void RemoveAllKeyframes() { Engine.Call("ITimeline", nameof(RemoveAllKeyframes)); }
        /// <summary>
        /// RemoveAllMarkers and RemoveAllQuizzes have no media form and pass no id.
        /// </summary>
        public virtual void RemoveAllMarkers() { Engine.Call("ITimeline", nameof(RemoveAllMarkers)); }
        public virtual void RemoveAllQuizzes() { Engine.Call("ITimeline", nameof(RemoveAllQuizzes)); }
        public virtual void RemoveMarkerFromMedia(ObjectId mediaId, ObjectId markerId) { Engine.Call("ITimeline", nameof(RemoveMarkerFromMedia), mediaId, markerId); }
        public virtual void RemoveMarkerFromTimeline(ObjectId markerId) { Engine.Call("ITimeline", nameof(RemoveMarkerFromTimeline), markerId); }
        public virtual void RemoveQuizFromMedia(ObjectId mediaId, ObjectId quizId) { Engine.Call("ITimeline", nameof(RemoveQuizFromMedia), mediaId, quizId); }
        public virtual void RemoveQuizFromTimeline(ObjectId quizId) { Engine.Call("ITimeline", nameof(RemoveQuizFromTimeline), quizId); }
        /// <summary>
        /// RemoveSelectedItems acts on whatever the engine has selected.
        /// </summary>
        public virtual void RemoveSelectedItems() { Engine.Call("ITimeline", nameof(RemoveSelectedItems)); }
        /// <summary>
        /// Both SelectMarker overloads send the same name, "SelectMarker", with four or three
        /// arguments. The engine tells them apart only by those arguments.
        /// </summary>
        public virtual void SelectMarker(ObjectId mediaId, ObjectId markerId, bool select, bool multiple) { Engine.Call("ITimeline", nameof(SelectMarker), mediaId, markerId, select, multiple); }
        public virtual void SelectMarker(ObjectId markerId, bool select, bool multiple) { Engine.Call("ITimeline", nameof(SelectMarker), markerId, select, multiple); }
        /// <summary>
        /// The SelectQuiz overloads share one sent name in the same way. The multiple flag goes
        /// with each select flag as given.
        /// </summary>
        public virtual void SelectQuiz(ObjectId mediaId, ObjectId quizId, bool select, bool multiple) { Engine.Call("ITimeline", nameof(SelectQuiz), mediaId, quizId, select, multiple); }
        public virtual void SelectQuiz(ObjectId quizId, bool select, bool multiple) { Engine.Call("ITimeline", nameof(SelectQuiz), quizId, select, multiple); }
        /// <summary>
        /// The bool reply is the engine's; silenceAudio goes across with the speed.
        /// </summary>
        public virtual bool SetClipSpeedOnSelectedMedia(int clipSpeed, bool silenceAudio) { return Engine.Query<bool>("ITimeline", nameof(SetClipSpeedOnSelectedMedia), clipSpeed, silenceAudio); }
        /// <summary>
        /// The playhead is set by position, and the selection ends are set by frame number.
        /// </summary>
        public virtual void SetPlayHeadPosition(long position) { Engine.Call("ITimeline", nameof(SetPlayHeadPosition), position); }
        public virtual void SetSelectionEndFrame(long frame) { Engine.Call("ITimeline", nameof(SetSelectionEndFrame), frame); }
        public virtual void SetSelectionStartFrame(long frame) { Engine.Call("ITimeline", nameof(SetSelectionStartFrame), frame); }
        public virtual bool ShouldShowSnappingTooltip() { return Engine.Query<bool>("ITimeline", nameof(ShouldShowSnappingTooltip)); }
        public virtual void SnappingToolTipWasDisplayed() { Engine.Call("ITimeline", nameof(SnappingToolTipWasDisplayed)); }
        /// <summary>
        /// useEntireTimeline chooses the whole timeline instead of the current selection.
        /// </summary>
        public virtual void SpeechToText(bool useEntireTimeline) { Engine.Call("ITimeline", nameof(SpeechToText), useEntireTimeline); }
        public virtual bool SpeechToTextReady() { return Engine.Query<bool>("ITimeline", nameof(SpeechToTextReady)); }
        public virtual void SplitAllAtPlayheadPosition() { Engine.Call("ITimeline", nameof(SplitAllAtPlayheadPosition)); }
        public virtual void SplitAtPlayheadPosition() { Engine.Call("ITimeline", nameof(SplitAtPlayheadPosition)); }
        /// <summary>
        /// StartDrag is the only drag call that returns a value, the engine's bool reply for the
        /// given media.
        /// </summary>
        public virtual bool StartDrag(ObjectId mediaId) { return Engine.Query<bool>("ITimeline", nameof(StartDrag), mediaId); }
        public virtual void StartMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId) { Engine.Call("ITimeline", nameof(StartMarkerDragOnMedia), mediaId, markerId); }
        public virtual void StartMarkerDragOnTimeline(ObjectId markerId) { Engine.Call("ITimeline", nameof(StartMarkerDragOnTimeline), markerId); }
        public virtual void StartQuizDragOnMedia(ObjectId mediaId, ObjectId quizId) { Engine.Call("ITimeline", nameof(StartQuizDragOnMedia), mediaId, quizId); }
        public virtual void StartQuizDragOnTimeline(ObjectId quizId) { Engine.Call("ITimeline", nameof(StartQuizDragOnTimeline), quizId); }
        /// <summary>
        /// StartTextInput names the control whose text input begins.
        /// </summary>
        public virtual void StartTextInput(string control) { Engine.Call("ITimeline", nameof(StartTextInput), control); }
        public virtual void StitchSelectedItems() { Engine.Call("ITimeline", nameof(StitchSelectedItems)); }
        /// <summary>
        /// The tab view, media id and keyframe id all go across in one call.
        /// </summary>
        public virtual void SwitchViewAndEdit(TabViewTypes tabview, ObjectId mediaId, ObjectId keyframeId) { Engine.Call("ITimeline", nameof(SwitchViewAndEdit), tabview, mediaId, keyframeId); }
        public virtual void Undo() { Engine.Call("ITimeline", nameof(Undo)); }
        public virtual void UngroupSelectedItems() { Engine.Call("ITimeline", nameof(UngroupSelectedItems)); }
        public virtual void UnlinkAudio() { Engine.Call("ITimeline", nameof(UnlinkAudio)); }
        /// <summary>
        /// Each update sends the current track, the time and the chainMove flag.
        /// </summary>
        public virtual void UpdateDrag(ObjectId currentTrackId, long time, bool chainMove) { Engine.Call("ITimeline", nameof(UpdateDrag), currentTrackId, time, chainMove); }
        public virtual void UpdateMarkerQuizView(bool isMarkerEditing, bool isQuizEditing) { Engine.Call("ITimeline", nameof(UpdateMarkerQuizView), isMarkerEditing, isQuizEditing); }
        /// <summary>
        /// The insertAtBeginning flag goes with the track and media ids, and the engine's bool
        /// reply is returned.
        /// </summary>
        public virtual bool UpdateTransitionDragToTimeline(ObjectId trackId, ObjectId MediaId, bool insertAtBeginning) { return Engine.Query<bool>("ITimeline", nameof(UpdateTransitionDragToTimeline), trackId, MediaId, insertAtBeginning); }
        /// <summary>
        /// VerifyProject takes no argument, returns nothing, and gives no result back through this
        /// gate.
        /// </summary>
        public virtual void VerifyProject() { Engine.Call("ITimeline", nameof(VerifyProject)); }
    }
}
