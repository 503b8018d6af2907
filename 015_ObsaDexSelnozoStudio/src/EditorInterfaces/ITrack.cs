/*
 * Declares the contract between the timeline view and whatever owns track data: callers name
 * tracks, media and keyframes by ObjectId handles, and changes are announced through events that
 * each carry their own EventArgs type. Interactive edits such as trims, fades, keyframe and
 * caption drags and clip-speed changes are split into Start, update and End calls, so an
 * implementation can keep state between them. Apart from the three Can… checks and
 * GetInterpolaterOnKeyframe, every method returns void.
 */
using System;
using ObsaDex.SelnozoStudio.EditorDataTypes;

namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface ITrack
    {
        /// <summary>
        /// Each kind of change has its own event, so a subscriber can attach only to the changes it
        /// handles, for example locking without media edits.
        /// </summary>
        event EventHandler<TrackChangedEventArgs> TrackChanged;
        event EventHandler<TrackHiddenChangedEventArgs> TrackHiddenChanged;
        event EventHandler<TrackLockedChangedEventArgs> TrackLockedChanged;
        event EventHandler<MediaAddedToTrackEventArgs> MediaAddedToTrack;
        event EventHandler<MediaRemovedFromTrackEventArgs> MediaRemovedFromTrack;
        event EventHandler<MediaMovedToTrackEventArgs> MediaMovedToTrack;
        event EventHandler<MediaChangedOnTrackEventArgs> MediaChangedOnTrack;
        event EventHandler<CursorClicksLoadedArgs> CursorClicksLoaded;
        event EventHandler<TimelineMediaEventArgs> AutoAppliedSmartFocusToMedia;
        event EventHandler<CursorEffectAddedEventArgs> CursorEffectAdded;
        event EventHandler<ZoomPanAddedEventArgs> ZoomPanAdded;
        event EventHandler<ZoomPanChangedEventArgs> ZoomPanChanged;
        event EventHandler<ZoomPanInterpolaterChangedEventArgs> ZoomPanInterpolaterChanged;
        event EventHandler<CursorEffectChangedEventArgs> CursorEffectChanged;
        event EventHandler<CalloutChangedArgs> CalloutChanged;
        event EventHandler<TransitionChangedArgs> TransitionChanged;
        event EventHandler<GroupChangedArgs> GroupChanged;
        event EventHandler<KeyframeRemovedEventArgs> KeyframeRemoved;
        event EventHandler<KeyframeMovedEventArgs> KeyframeMoved;
        event EventHandler<DoubleKeyframeAddedEventArgs> DoubleKeyframeAdded;
        event EventHandler<DoubleKeyframeChangedEventArgs> DoubleKeyframeChanged;
        event EventHandler<MediaAudioEffectsChangedEventArgs> MediaAudioEffectsChanged;
        event EventHandler<MediaWaveformIdEventArgs> MediaWaveformIdChanged;
        event EventHandler<MediaVisualEffectsChangedEventArgs> MediaVisualEffectsChanged;
        event EventHandler<CaptionAddedEventArgs> CaptionAdded;
        event EventHandler<CaptionsAddedEventArgs> CaptionsAdded;
        event EventHandler<CaptionsRemovedEventArgs> CaptionsRemoved;
        event EventHandler<CaptionKeyframeMovedEventArgs> CaptionKeyframeMoved;
        event EventHandler<CaptionKeyframeChangedEventArgs> CaptionKeyframeChanged;
        event EventHandler<StitchInfoChangedEventArgs> StitchInfoChanged;

        /// <summary>
        /// Both imports have the same signature (track, long offset, file path array); which import
        /// path runs is up to the implementer.
        /// </summary>
        void AddMediasToTrack(ObjectId trackId, long offset, string[] files);
        void AddAssetsToTrack(ObjectId trackId, long offset, string[] files);
        void AddTransitionToMediaStart(ObjectId mediaId, string transitionName);
        void AddTransitionToMediaEnd(ObjectId mediaId, string transitionName);
        /// <summary>
        /// Removal needs both the track and the media id, while the transition calls above need
        /// only a media id and a transition name string.
        /// </summary>
        void RemoveMediaFromTrack(ObjectId trackId, ObjectId mediaId);
        void SplitTrackAtFrame(ObjectId trackId, long frame);

        void SetTrackLocked(ObjectId trackId, bool locked);
        void SetTrackHidden(ObjectId trackId, bool hidden);

        void SetIsMediaSelected(ObjectId mediaId, bool selected, bool multiple);
        void SetKeyframeIsSelected(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool selected, bool multiple);
        void SetIsGroupExpanded(ObjectId mediaId, bool expanded);
        void ActivateKeyframe(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);
        /// <summary>
        /// Unlike its neighbours, the item is located by mediaStartTime rather than an ObjectId, so
        /// two items starting at the same time on one track cannot be told apart through this call.
        /// </summary>
        void MoveMediaOnTrack(ObjectId trackId, long mediaStartTime, long offset);

        /// <summary>
        /// StartTrim names the edge being trimmed; EndTrim takes no edge but a success flag
        /// instead.
        /// </summary>
        void StartTrim(ObjectId mediaId, EdgeType type);
        void EndTrim(ObjectId mediaId, bool success);
        /// <summary>
        /// adjustOffset defaults to false; when a call goes through ITrack, C# takes that default
        /// from this interface, whatever default an implementing class declares.
        /// </summary>
        void TrimStartOfMedia(ObjectId mediaId, long frames, bool adjustOffset = false);
        void TrimEndOfMedia(ObjectId mediaId, long frames, bool adjustOffset = false);

        /// <summary>
        /// ChangeFadeOnMedia takes the edge again with each update instead of relying only on the
        /// edge given to StartFadeChange.
        /// </summary>
        void StartFadeChange(ObjectId mediaId, EdgeType type);
        void EndFadeChange(ObjectId mediaId);
        void ChangeFadeOnMedia(ObjectId mediaId, long frames, EdgeType type);
        void ChangeMediaOpacity(ObjectId mediaId, double opacity, long timeInMedia);
        void ChangeMediaText(ObjectId mediaId, string text);
        void RenameMedia(ObjectId mediaId, string displayName);

        /// <summary>
        /// KeyframeDrag moves to a long time, while DurationDrag below takes a double time plus
        /// isRightKeyframe.
        /// </summary>
        void StartKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);
        void KeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime);
        void EndKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        void StartDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);
        void DurationDrag(ObjectId mediaId,
            ObjectId keyframeId,
            KeyframeType keyframeType,
            double newTime,
            bool isRightKeyframe);
        void EndDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        /// <summary>
        /// Time and value change in one call, and there is no Start or End partner for this drag.
        /// </summary>
        void DoubleKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime, double value);
        void AddDoubleKeyframeToMedia(ObjectId mediaId, KeyframeType type, long offset);
        void RemoveKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType type);
        void RemoveAllKeyframesFromMedia(ObjectId mediaId, KeyframeType type);
        /// <summary>
        /// The range drag is bounded by a left and right keyframe id and moved by a double delta.
        /// </summary>
        void StartDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType);
        void DragDoubleKeyframeRangeForMedia(ObjectId mediaId, KeyframeType keyframeType, ObjectId leftKeyframeId, ObjectId rightKeyframeId,
                                             double delta);
        void EndDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType);

        /// <summary>
        /// The selection drag is bounded by a global start time and a duration rather than by
        /// keyframe ids.
        /// </summary>
        void StartDoubleKeyframeRangeSelectionDrag(ObjectId mediaId, KeyframeType kfType, long globalStartTime, long duration);

        void DragDoubleKeyframeRangeSelectionForMedia(ObjectId mediaId, KeyframeType kfType, long globalStartTime, long duration,
                                                      double delta);
        /// <summary>
        /// End takes no media id or keyframe type, so whatever it acts on has to come from state
        /// kept since the Start call.
        /// </summary>
        void EndDoubleKeyframeRangeSelectionDrag(bool continueDrag);

        void StartCaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId);
        void CaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId, long newTime);
        void EndCaptionKeyframeDrag(ObjectId mediaId, ObjectId captionKeyframeId);
        /// <summary>
        /// The first argument is the primary transition and the second the secondary.
        /// </summary>
        void CombineTransitions(ObjectId primaryTransition, ObjectId secondaryTransition);

        /// <summary>
        /// Both take no ids, so their target comes from state the implementer holds; CanExtendFrame
        /// lets a caller check before calling ExtendFrame.
        /// </summary>
        bool CanExtendFrame();
        void ExtendFrame();

        void RenameTrack(ObjectId trackId, string newName);
        void ChangeTrackHeight(ObjectId trackId, double newHeight);

        void SplitCaption(ObjectId mediaId, ObjectId captionId);
        void MergeCaptionsOnMedia(ObjectId mediaId, ObjectId fromCaptionId, ObjectId toCaptionId);
        void DeleteCaptionText(ObjectId mediaId, ObjectId captionId);

        /// <summary>
        /// Speed changes follow the same trio: Start with an edge, repeated updates with a long
        /// offset and that edge, then End with only the media id.
        /// </summary>
        void StartModifyingMediaClipSpeed(ObjectId mediaId, EdgeType edgeType);
        void ModifyMediaClipSpeed(ObjectId mediaId, long offset, EdgeType edgeType);
        void EndModifyingMediaClipSpeed(ObjectId mediaId);
        /// <summary>
        /// Only a message string is passed, not the exception object.
        /// </summary>
        void ExceptionCaught(string message);
        void SwitchViewAndEdit(TabViewTypes tabview, ObjectId mediaId, ObjectId keyframeId);

        void UpdateMediaSource(ObjectId mediaId);

        /// <summary>
        /// Stitching uses double times and offsets rather than the long frame values used
        /// elsewhere, and each action has a Can… check with the same arguments except the unstitch
        /// time.
        /// </summary>
        void UnstitchMedia(ObjectId mediaId, double stitchTime);
        bool CanUnstitch(ObjectId mediaId);

        void StitchMedia(ObjectId mediaId, double offset);
        bool CanStitch(ObjectId mediaId, double offset);

        /// <summary>
        /// Set takes a list of keyframe ids without a media id, while Get needs both ids; the
        /// interpolater travels as a plain string.
        /// </summary>
        void SetInterpolaterOnKeyframe(System.Collections.Generic.List<ObjectId> keyframeIDs, string newInterpolater);
        string GetInterpolaterOnKeyframe(ObjectId mediaID, ObjectId keyframeID);
    }
}
