/*
 * Forwards every ITrack operation to the engine by name. Each method passes the target "ITrack",
 * its own name from nameof and its arguments in declared order to Engine.Call, or to
 * Engine.Query<T> when it returns a value. The gate keeps no state and checks no arguments, so
 * ids, times and flags reach the engine exactly as given. Multi-step edits such as keyframe drags,
 * trims, fades and clip-speed changes arrive as separate Start, update and End methods, and the
 * gate enforces no order among them.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The managed-to-native half of the gate: each ITrack call goes on to the editor's engine.
    /// </summary>
    public partial class TrackGate
    {
        /// <summary>
        /// nameof yields the bare member name, here "ActivateKeyframe", so renaming a method
        /// changes the operation name the engine receives unless the engine side is renamed to
        /// match.
        /// </summary>
        public virtual void ActivateKeyframe(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(ActivateKeyframe), mediaId, keyframeId, keyframeType); }
        /// <summary>
        /// Assets and medias take the same track, offset and file array; only the method name that
        /// is sent chooses which engine operation runs.
        /// </summary>
        public virtual void AddAssetsToTrack(ObjectId trackId, long offset, string[] files) { Engine.Call("ITrack", nameof(AddAssetsToTrack), trackId, offset, files); }
        public virtual void AddDoubleKeyframeToMedia(ObjectId mediaId, KeyframeType type, long offset) { Engine.Call("ITrack", nameof(AddDoubleKeyframeToMedia), mediaId, type, offset); }
        public virtual void AddMediasToTrack(ObjectId trackId, long offset, string[] files) { Engine.Call("ITrack", nameof(AddMediasToTrack), trackId, offset, files); }
        public virtual void AddTransitionToMediaEnd(ObjectId mediaId, string transitionName) { Engine.Call("ITrack", nameof(AddTransitionToMediaEnd), mediaId, transitionName); }
        public virtual void AddTransitionToMediaStart(ObjectId mediaId, string transitionName) { Engine.Call("ITrack", nameof(AddTransitionToMediaStart), mediaId, transitionName); }
        /// <summary>
        /// Queries pass the expected result type to Engine.Query; CanExtendFrame sends nothing
        /// beyond the target and the operation name.
        /// </summary>
        public virtual bool CanExtendFrame() { return Engine.Query<bool>("ITrack", nameof(CanExtendFrame)); }
        /// <summary>
        /// The offset here is a double, while MoveMediaOnTrack and the trim calls take long values;
        /// nothing is converted, so callers must supply the type each method declares.
        /// </summary>
        public virtual bool CanStitch(ObjectId mediaId, double offset) { return Engine.Query<bool>("ITrack", nameof(CanStitch), mediaId, offset); }
        public virtual bool CanUnstitch(ObjectId mediaId) { return Engine.Query<bool>("ITrack", nameof(CanUnstitch), mediaId); }
        /// <summary>
        /// StartCaptionKeyframeDrag, CaptionKeyframeDrag and EndCaptionKeyframeDrag are three
        /// independent forwards; the gate does not check that a drag was started before an update
        /// or end arrives.
        /// </summary>
        public virtual void CaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId, long newTime) { Engine.Call("ITrack", nameof(CaptionKeyframeDrag), mediaId, captionKeyframeId, newTime); }
        /// <summary>
        /// Each call forwards the frames count and edge unchanged; the gate does not accumulate
        /// them between StartFadeChange and EndFadeChange.
        /// </summary>
        public virtual void ChangeFadeOnMedia(ObjectId mediaId, long frames, EdgeType type) { Engine.Call("ITrack", nameof(ChangeFadeOnMedia), mediaId, frames, type); }
        public virtual void ChangeMediaOpacity(ObjectId mediaId, double opacity, long timeInMedia) { Engine.Call("ITrack", nameof(ChangeMediaOpacity), mediaId, opacity, timeInMedia); }
        public virtual void ChangeMediaText(ObjectId mediaId, string text) { Engine.Call("ITrack", nameof(ChangeMediaText), mediaId, text); }
        public virtual void ChangeTrackHeight(ObjectId trackId, double newHeight) { Engine.Call("ITrack", nameof(ChangeTrackHeight), trackId, newHeight); }
        public virtual void CombineTransitions(ObjectId primaryTransition, ObjectId secondaryTransition) { Engine.Call("ITrack", nameof(CombineTransitions), primaryTransition, secondaryTransition); }
        public virtual void DeleteCaptionText(ObjectId mediaId, ObjectId captionId) { Engine.Call("ITrack", nameof(DeleteCaptionText), mediaId, captionId); }
        public virtual void DoubleKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime, double value) { Engine.Call("ITrack", nameof(DoubleKeyframeDrag), mediaId, keyframeId, keyframeType, newTime, value); }
        /// <summary>
        /// Names the range by its left and right keyframe ids and sends both with the single double
        /// delta in one call.
        /// </summary>
        public virtual void DragDoubleKeyframeRangeForMedia(ObjectId mediaId, KeyframeType keyframeType, ObjectId leftKeyframeId, ObjectId rightKeyframeId,
                                             double delta) { Engine.Call("ITrack", nameof(DragDoubleKeyframeRangeForMedia), mediaId, keyframeType, leftKeyframeId, rightKeyframeId, delta); }
        /// <summary>
        /// Unlike the id-based range drag, this one names the range by time: globalStartTime and
        /// duration, both long, followed by a double delta.
        /// </summary>
        public virtual void DragDoubleKeyframeRangeSelectionForMedia(ObjectId mediaId, KeyframeType kfType, long globalStartTime, long duration,
                                                      double delta) { Engine.Call("ITrack", nameof(DragDoubleKeyframeRangeSelectionForMedia), mediaId, kfType, globalStartTime, duration, delta); }
        /// <summary>
        /// newTime is a double here but a long in KeyframeDrag, so the two drags cannot share a
        /// time argument without a cast.
        /// </summary>
        public virtual void DurationDrag(ObjectId mediaId,
            ObjectId keyframeId,
            KeyframeType keyframeType,
            double newTime,
            bool isRightKeyframe) { Engine.Call("ITrack", nameof(DurationDrag), mediaId, keyframeId, keyframeType, newTime, isRightKeyframe); }
        public virtual void EndCaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId) { Engine.Call("ITrack", nameof(EndCaptionKeyframeDrag), mediaId, captionKeyframeId); }
        public virtual void EndDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(EndDoubleKeyframeRangeDrag), mediaId, keyframeType); }
        /// <summary>
        /// Unlike the other End calls, this one carries no media id, only the continueDrag flag.
        /// </summary>
        public virtual void EndDoubleKeyframeRangeSelectionDrag(bool continueDrag) { Engine.Call("ITrack", nameof(EndDoubleKeyframeRangeSelectionDrag), continueDrag); }
        public virtual void EndDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(EndDurationDrag), mediaId, keyframeId, keyframeType); }
        public virtual void EndFadeChange(ObjectId mediaId) { Engine.Call("ITrack", nameof(EndFadeChange), mediaId); }
        public virtual void EndKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(EndKeyframeDrag), mediaId, keyframeId, keyframeType); }
        public virtual void EndModifyingMediaClipSpeed(ObjectId mediaId) { Engine.Call("ITrack", nameof(EndModifyingMediaClipSpeed), mediaId); }
        public virtual void EndTrim(ObjectId mediaId, bool success) { Engine.Call("ITrack", nameof(EndTrim), mediaId, success); }
        /// <summary>
        /// Sends the message to the engine as an ordinary ITrack operation; the gate itself does
        /// not throw here.
        /// </summary>
        public virtual void ExceptionCaught(string message) { Engine.Call("ITrack", nameof(ExceptionCaught), message); }
        public virtual void ExtendFrame() { Engine.Call("ITrack", nameof(ExtendFrame)); }
        /// <summary>
        /// Returns whatever string Engine.Query produces for the two ids, with no check on it here.
        /// </summary>
        public virtual string GetInterpolaterOnKeyframe(ObjectId mediaID, ObjectId keyframeID) { return Engine.Query<string>("ITrack", nameof(GetInterpolaterOnKeyframe), mediaID, keyframeID); }
        public virtual void KeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime) { Engine.Call("ITrack", nameof(KeyframeDrag), mediaId, keyframeId, keyframeType, newTime); }
        public virtual void MergeCaptionsOnMedia(ObjectId mediaId, ObjectId fromCaptionId, ObjectId toCaptionId) { Engine.Call("ITrack", nameof(MergeCaptionsOnMedia), mediaId, fromCaptionId, toCaptionId); }
        public virtual void ModifyMediaClipSpeed(ObjectId mediaId, long offset, EdgeType edgeType) { Engine.Call("ITrack", nameof(ModifyMediaClipSpeed), mediaId, offset, edgeType); }
        /// <summary>
        /// The media is named by its start time on the track rather than by an id, and both numbers
        /// are long.
        /// </summary>
        public virtual void MoveMediaOnTrack(ObjectId trackId, long mediaStartTime, long offset) { Engine.Call("ITrack", nameof(MoveMediaOnTrack), trackId, mediaStartTime, offset); }
        public virtual void RemoveAllKeyframesFromMedia(ObjectId mediaId, KeyframeType type) { Engine.Call("ITrack", nameof(RemoveAllKeyframesFromMedia), mediaId, type); }
        public virtual void RemoveKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType type) { Engine.Call("ITrack", nameof(RemoveKeyframeFromMedia), mediaId, keyframeId, type); }
        public virtual void RemoveMediaFromTrack(ObjectId trackId, ObjectId mediaId) { Engine.Call("ITrack", nameof(RemoveMediaFromTrack), trackId, mediaId); }
        public virtual void RenameMedia(ObjectId mediaId, string displayName) { Engine.Call("ITrack", nameof(RenameMedia), mediaId, displayName); }
        public virtual void RenameTrack(ObjectId trackId, string newName) { Engine.Call("ITrack", nameof(RenameTrack), trackId, newName); }
        /// <summary>
        /// The argument passed is the caller's own list object; the gate makes no copy of it.
        /// </summary>
        public virtual void SetInterpolaterOnKeyframe(System.Collections.Generic.List<ObjectId> keyframeIDs, string newInterpolater) { Engine.Call("ITrack", nameof(SetInterpolaterOnKeyframe), keyframeIDs, newInterpolater); }
        public virtual void SetIsGroupExpanded(ObjectId mediaId, bool expanded) { Engine.Call("ITrack", nameof(SetIsGroupExpanded), mediaId, expanded); }
        public virtual void SetIsMediaSelected(ObjectId mediaId, bool selected, bool multiple) { Engine.Call("ITrack", nameof(SetIsMediaSelected), mediaId, selected, multiple); }
        public virtual void SetKeyframeIsSelected(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool selected, bool multiple) { Engine.Call("ITrack", nameof(SetKeyframeIsSelected), mediaId, keyframeId, keyframeType, selected, multiple); }
        public virtual void SetTrackHidden(ObjectId trackId, bool hidden) { Engine.Call("ITrack", nameof(SetTrackHidden), trackId, hidden); }
        public virtual void SetTrackLocked(ObjectId trackId, bool locked) { Engine.Call("ITrack", nameof(SetTrackLocked), trackId, locked); }
        public virtual void SplitCaption(ObjectId mediaId, ObjectId captionId) { Engine.Call("ITrack", nameof(SplitCaption), mediaId, captionId); }
        /// <summary>
        /// The frame is a long passed as given, with no check against the track's length.
        /// </summary>
        public virtual void SplitTrackAtFrame(ObjectId trackId, long frame) { Engine.Call("ITrack", nameof(SplitTrackAtFrame), trackId, frame); }
        public virtual void StartCaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId) { Engine.Call("ITrack", nameof(StartCaptionKeyframeDrag), mediaId, captionKeyframeId); }
        public virtual void StartDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(StartDoubleKeyframeRangeDrag), mediaId, keyframeType); }
        public virtual void StartDoubleKeyframeRangeSelectionDrag(ObjectId mediaId, KeyframeType kfType, long globalStartTime, long duration) { Engine.Call("ITrack", nameof(StartDoubleKeyframeRangeSelectionDrag), mediaId, kfType, globalStartTime, duration); }
        public virtual void StartDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(StartDurationDrag), mediaId, keyframeId, keyframeType); }
        public virtual void StartFadeChange(ObjectId mediaId, EdgeType type) { Engine.Call("ITrack", nameof(StartFadeChange), mediaId, type); }
        public virtual void StartKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType) { Engine.Call("ITrack", nameof(StartKeyframeDrag), mediaId, keyframeId, keyframeType); }
        public virtual void StartModifyingMediaClipSpeed(ObjectId mediaId, EdgeType edgeType) { Engine.Call("ITrack", nameof(StartModifyingMediaClipSpeed), mediaId, edgeType); }
        public virtual void StartTrim(ObjectId mediaId, EdgeType type) { Engine.Call("ITrack", nameof(StartTrim), mediaId, type); }
        public virtual void StitchMedia(ObjectId mediaId, double offset) { Engine.Call("ITrack", nameof(StitchMedia), mediaId, offset); }
        /// <summary>
        /// The tab view enum value travels together with the media and keyframe ids in one call.
        /// </summary>
        public virtual void SwitchViewAndEdit(TabViewTypes tabview, ObjectId mediaId, ObjectId keyframeId) { Engine.Call("ITrack", nameof(SwitchViewAndEdit), tabview, mediaId, keyframeId); }
        /// <summary>
        /// Callers that omit adjustOffset still send it, because the default false is filled in at
        /// the call site; TrimEndOfMedia(id, 5) sends id, 5 and false. The default comes from the
        /// type the caller uses, so an override with another default does not change calls made
        /// through TrackGate.
        /// </summary>
        public virtual void TrimEndOfMedia(ObjectId mediaId, long frames, bool adjustOffset = false) { Engine.Call("ITrack", nameof(TrimEndOfMedia), mediaId, frames, adjustOffset); }
        public virtual void TrimStartOfMedia(ObjectId mediaId, long frames, bool adjustOffset = false) { Engine.Call("ITrack", nameof(TrimStartOfMedia), mediaId, frames, adjustOffset); }
        /// <summary>
        /// Takes a double stitch time, matching the double offset used by StitchMedia and
        /// CanStitch.
        /// </summary>
        public virtual void UnstitchMedia(ObjectId mediaId, double stitchTime) { Engine.Call("ITrack", nameof(UnstitchMedia), mediaId, stitchTime); }
        /// <summary>
        /// Takes only the media id, so nothing about the new source is sent from here.
        /// </summary>
        public virtual void UpdateMediaSource(ObjectId mediaId) { Engine.Call("ITrack", nameof(UpdateMediaSource), mediaId); }
    }
}
