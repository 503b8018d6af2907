/*
 * Keyframe editing operations on media. Nearly every call is addressed by a media id, and usually
 * also by a keyframe id and a KeyframeType. Drags come in Start, move and End groups for single
 * keyframes, durations, and ranges of double keyframes. Add, remove, select, activate and
 * interpolater calls sit alongside them. AudioKeyframeBeingDragged exposes the audio keyframe of a
 * drag in progress.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.Editor.ViewModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public interface IKeyframeModifier
    {
        void AddDoubleKeyframeToMedia(ObjectId mediaId, KeyframeType keyframeType, long offset);

        void RemoveDoubleKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);
        void RemoveKeyframeFromMedia(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        void RemoveAllKeyframesFromMedia(ObjectId mediaId, KeyframeType type);

        void StartDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        /// <summary>
        /// In this method newTime is a double, while KeyframeDrag and DoubleKeyframeDrag take a
        /// long time value.
        /// </summary>
        void DurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, double newTime, bool isRightKeyframe);

        void EndDurationDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        void StartKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool draggingSelectionLine = false);

        void KeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime);

        /// <summary>
        /// Takes both a new time and a new value, so one call moves the keyframe on both axes.
        /// </summary>
        void DoubleKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, long newTime, double newValue,
            bool draggingSelectionLine);

        void EndKeyframeDrag(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        /// <summary>
        /// The range drag starts from the dragged keyframe object itself rather than its id. The
        /// move step then passes left and right ids and a double delta, and the end step takes no
        /// keyframe at all.
        /// </summary>
        void StartDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, DoubleKeyframeViewModel keyframeBeingDragged, bool draggingAudioSelectionLine);

        void DoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, ObjectId leftId, ObjectId rightId, double delta, bool draggingAudioSelectionLine);

        void EndDoubleKeyframeRangeDrag(ObjectId mediaId, KeyframeType keyframeType, bool continueDrag);

        void SetKeyframeIsSelected(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType, bool selected, bool multiple);

        void ActivateKeyframe(ObjectId mediaId, ObjectId keyframeId, KeyframeType keyframeType);

        /// <summary>
        /// Unlike the other members, this method takes a TabViewTypes value and no KeyframeType.
        /// </summary>
        void EditKeyframe(TabViewTypes tabViewName, ObjectId mediaId, ObjectId keyframeId);

        /// <summary>
        /// Interpolater is a type nested in ZoomObjectViewModel. The setter takes no ids, while the
        /// getter needs a media id and a keyframe id.
        /// </summary>
        void SetInterpolater(ZoomObjectViewModel.Interpolater newInterpolater);
        ZoomObjectViewModel.Interpolater GetInterpolaterOnKeyframe(ObjectId mediaID, ObjectId keyframeID);

        AudioLevelKeyframeViewModel AudioKeyframeBeingDragged { get; }

        bool IsMediaLocked(ObjectId mediaID);

    }
}
