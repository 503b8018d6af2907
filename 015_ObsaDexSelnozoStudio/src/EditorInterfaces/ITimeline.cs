/*
 * Central timeline contract. Its commands cover editing, selection, markers, quizzes, clip speed,
 * undo and loading assets, and its events report results and state changes back. Many actions come
 * as a bool query paired with a void action of the same name, such as CanSplitAtPlayheadPosition
 * and SplitAtPlayheadPosition. Load calls return void, and matching loaded events are declared
 * with them. Drags on media, markers and quizzes are split into Start, update and End calls keyed
 * by ids.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using System.Collections.Generic;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    /// <summary>
    /// Also inherits IUncertain, so an implementer must satisfy that interface's members as well.
    /// </summary>
    public interface ITimeline : IUncertain
    {
        #region Public Methods

        #region Timeline

        void ResetTimeline();

        void SetPlayHeadPosition(long position);

        /// <summary>
        /// Splitting at the playhead has a plain form and an All form, and each has its own Can
        /// check.
        /// </summary>
        bool CanSplitAtPlayheadPosition();
        void SplitAtPlayheadPosition();
        bool CanSplitAllAtPlayheadPosition();
        void SplitAllAtPlayheadPosition();

        /// <summary>
        /// Cut, copy and paste at the playhead each have a Can check. A CopyPasteError event is
        /// declared among the events, and CopyPasteErrorType lists paste codes 0 to 3 and copy or
        /// cut codes 4 to 7.
        /// </summary>
        bool CanCutAtPlayheadPosition();
        void CutAtPlayheadPosition();

        bool CanCopyAtPlayheadPosition();
        void CopyAtPlayheadPosition();

        bool CanPasteAtPlayheadPosition();
        void PasteAtPlayheadPosition();

        void VerifyProject();

        /// <summary>
        /// The copy call takes a media id but the paste calls take none, so the copied properties
        /// must be held by the implementer between the two calls.
        /// </summary>
        void CopyVisualProperties(ObjectId mediaId);

        bool CanPasteVisualProperties();

        void PasteVisualProperties();

        /// <summary>
        /// StartDrag returns bool, unlike the other drag calls. UpdateDrag takes the current track
        /// and time plus a chainMove flag, and EndDrag takes a success flag.
        /// </summary>
        bool StartDrag(ObjectId mediaId);
        void UpdateDrag(ObjectId currentTrackId, long time, bool chainMove);
        void EndDrag(bool dragSuccess);
        /// <summary>
        /// Returns bool and needs both a track id and a media id.
        /// </summary>
        bool UpdateTransitionDragToTimeline(ObjectId trackId, ObjectId MediaId, bool insertAtBeginning);

        /// <summary>
        /// Marker drags exist in two parallel forms: on the timeline, keyed by marker id alone, and
        /// on media, keyed by both media and marker ids. The quiz drags below repeat this layout.
        /// </summary>
        void StartMarkerDragOnTimeline(ObjectId markerId);
        void MarkerDragOnTimeline(ObjectId markerId, long newTime);
        void EndMarkerDragOnTimeline(ObjectId markerId);

        void StartMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId);
        void MarkerDragOnMedia(ObjectId mediaId, ObjectId markerId, long newTime);
        void EndMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId);

        /// <summary>
        /// The initial snap set takes a SnapDragContext and a snap radius, while the next two query
        /// at a given time or on the selected media. DragFinished takes no arguments.
        /// </summary>
        IEnumerable<SnapContext> GetInitialDragSnapPoints(SnapDragContext context, long snapRadius);
        IEnumerable<SnapContext> GetDragSnapPointsAtTime(long time);
        IEnumerable<SnapContext> GetDragSnapPointsOnSelectedMedia();
        void DragFinished();

        /// <summary>
        /// A query and a notification that go together for the snapping tooltip.
        /// </summary>
        bool ShouldShowSnappingTooltip();
        void SnappingToolTipWasDisplayed();

        void DoubleClickOccurred(DCContext dcContext);

        /// <summary>
        /// Add, remove and text-change calls have timeline forms keyed by marker id and media forms
        /// that also take the media id.
        /// </summary>
        void AddMarkerToTimeline(long time);
        void RemoveMarkerFromTimeline(ObjectId markerId);
        void ChangeMarkerTextOnTimeline(ObjectId markerId, string newText);

        void AddMarkerToMedia(ObjectId mediaId, long time);
        void RemoveMarkerFromMedia(ObjectId mediaId, ObjectId markerId);
        void ChangeMarkerTextOnMedia(ObjectId mediaId, ObjectId markerId, string newText);
        
        /// <summary>
        /// The overloads mirror the two marker forms: without a media id for timeline markers, and
        /// with one for markers on media.
        /// </summary>
        void SelectMarker(ObjectId markerId, bool select, bool multiple);
        void SelectMarker(ObjectId mediaId, ObjectId markerId, bool select, bool multiple);
        void ClearMarkerSelection();

        void RemoveAllMarkers();

        /// <summary>
        /// Quiz members mirror the marker members, with the same timeline and media forms. Their
        /// events below reuse the marker events' argument types.
        /// </summary>
        void AddQuizToTimeline(long time);
        void RemoveQuizFromTimeline(ObjectId quizId);

        void AddQuizToMedia(ObjectId mediaId, long time);
        void RemoveQuizFromMedia(ObjectId mediaId, ObjectId quizId);

        void StartQuizDragOnTimeline(ObjectId quizId);
        void QuizDragOnTimeline(ObjectId quizId, long newTime);
        void EndQuizDragOnTimeline(ObjectId quizId);

        void StartQuizDragOnMedia(ObjectId mediaId, ObjectId quizId);
        void QuizDragOnMedia(ObjectId mediaId, ObjectId quizId, long newTime);
        void EndQuizDragOnMedia(ObjectId mediaId, ObjectId quizId);

        void SelectQuiz(ObjectId quizId, bool select, bool multiple);
        void SelectQuiz(ObjectId mediaId, ObjectId quizId, bool select, bool multiple);
        void ClearQuizSelection();

        void RemoveAllQuizzes();

        /// <summary>
        /// Takes both editing flags at once; IEditingStateSignaller exposes IsMarkerEditing and
        /// IsQuizEditing under the same names.
        /// </summary>
        void UpdateMarkerQuizView(bool isMarkerEditing, bool isQuizEditing);

        #endregion


        #region SelectionBar

        /// <summary>
        /// The two selection ends are set separately, and each can be attached to the playhead on
        /// its own. IPlayheadInfoProvider reads the same state back.
        /// </summary>
        void SetSelectionStartFrame(long frame);
        void SetSelectionEndFrame(long frame);
        void AttachSelectionStartToPlayhead(bool attach);
        void AttachSelectionEndToPlayhead(bool attach);

        #endregion

        #region Selection Handling
        void RemoveSelectedItems();
        void ClearMediaSelection();

        /// <summary>
        /// Grouping, ungrouping and stitching each have a Can check, while RemoveSelectedItems and
        /// ClearMediaSelection have none.
        /// </summary>
        void GroupSelectedItems();
        void UngroupSelectedItems();
        bool CanGroupSelectedItems();
        bool CanUngroupSelectedItems();
        
        void StitchSelectedItems();
        bool CanStitchSelectedItems();

        bool CanAddSelectionToLibrary();
        void AddSelectionToLibrary();

        /// <summary>
        /// ProduceSelection has no Can check, unlike AddSelectionToLibrary just above.
        /// </summary>
        void ProduceSelection();

        #endregion

        #region Undo/Redo

        /// <summary>
        /// Undo and Redo take no arguments and return nothing; a CommandHistoryChanged event is
        /// declared among the events.
        /// </summary>
        void Undo();
        void Redo();

        #endregion

        #region Zoom Pan

        /// <summary>
        /// Smart focus has a selection form and a whole-timeline form, each with its own Can check;
        /// keyframe removal follows the same pattern.
        /// </summary>
        bool CanApplySmartFocus();
        void ApplySmartFocus();
        bool CanApplySmartFocusToTimeline();
        void ApplySmartFocusToTimeline();
        bool CanRemoveAllKeyframes();
        void RemoveAllKeyframes();

        #endregion

        #region Audio

        /// <summary>
        /// The Can check for unlinking audio is named CanUnlinkAnySelected, not CanUnlinkAudio.
        /// </summary>
        void UnlinkAudio();
        bool CanUnlinkAnySelected();

        #endregion

        #region Transition

        /// <summary>
        /// The transition style is chosen by a single bool, so this call offers only two choices.
        /// </summary>
        void ChangeTransitionStyle(bool fullOverlap);

        #endregion

        #region ClipSpeed

        /// <summary>
        /// Reports the allowed clip speed range and the original duration through out parameters.
        /// The setter returns bool and also takes a silenceAudio flag.
        /// </summary>
        void GetClipSpeedRangeLimitForSelectedMedia(out int minClipSpeed, out int maxClipSpeed, out long originalDuration);
        int GetClipSpeedForSelectedMedia();
        bool SetClipSpeedOnSelectedMedia(int clipSpeed, bool silenceAudio);

        #endregion ClipSpeed
        
        #region Tracks and Mixers
        
        void AddZoomPanKeyFrame();
        void AddTrack();

        #endregion Tracks and Mixers

        /// <summary>
        /// Load calls return void. WaveFormLoaded, ThumbnailLoaded and ParameterThumbnailLoaded are
        /// the matching events, and marker thumbnails also take a width and height.
        /// </summary>
        void LoadWaveform(ObjectId waveformId);
        void LoadThumbnailForMedia(ObjectId mediaId);
        void LoadThumbnailForMarker(ObjectId markerId, int thumbWidth, int thumbHeight);

        /// <summary>
        /// Text input and focus are reported by a control name string, not by an object reference.
        /// </summary>
        void StartTextInput(string control);
        void EndTextInput(string control);

        void ControlFocusedHandler(string control, bool focus);

        /// <summary>
        /// The scope is a single bool here, while SpeechToTextOption names EntireTimeline and
        /// SelectedMedia as separate values.
        /// </summary>
        void SpeechToText(bool useEntireTimeline);
        bool SpeechToTextReady();

        /// <summary>
        /// Applies one double duration to a list of media ids.
        /// </summary>
        void ChangeMediaDuration(List<ObjectId> mediaIds, double duration);

        void ExceptionCaught(string message);

        /// <summary>
        /// Takes the same tab, media and keyframe triple as IKeyframeModifier.EditKeyframe.
        /// </summary>
        void SwitchViewAndEdit(TabViewTypes tabview, ObjectId mediaId, ObjectId keyframeId);

        /// <summary>
        /// The playhead ripple drag is a Start, Delta and End trio with no arguments, so the
        /// implementer must hold the drag state between calls.
        /// </summary>
        void PlayheadRippleDragStart();
        void PlayheadRippleDragDelta();
        void PlayheadRippleDragEnd();
        void InsertSpace();

        bool IsAnythingInPlayheadSelection();

        /// <summary>
        /// Bool and int lookups share the one ConfigType key space, and ConfigBoolUpdate is the
        /// only config update event declared here.
        /// </summary>
        bool GetBoolConfigValue(ConfigType id);
        int GetIntConfigValue(ConfigType id);

        /// <summary>
        /// Properties are read and written as a whole PropertySpec.
        /// </summary>
        PropertySpec GetPropertySpec();
        void ChangeProperties(PropertySpec spec);

        #endregion Public Methods


        #region Events

        /// <summary>
        /// Each event uses its own typed EventArgs. Being events, they can be raised only by the
        /// implementer.
        /// </summary>
        event EventHandler<TimelineDurationEventArgs> TimelineDurationChanged;
        event EventHandler<TimelinePlayStateEventArgs> TimelinePlayStateChanged;

        /// <summary>
        /// MixerAdded and MixerRemoved share MixerEventArgs.
        /// </summary>
        event EventHandler<MixerEventArgs> MixerAdded;
        event EventHandler<MixerEventArgs> MixerRemoved;

        event EventHandler<PlayHeadEventArgs> PlayHeadChanged;

        event EventHandler<SelectedRangeChangedEventArgs> SelectedRangeChanged;

        event EventHandler<PlayheadSelectorsAttachedEventArgs> PlayheadSelectorsAttached;

        event EventHandler<EditingStateChangedEventArgs> EditingStateChanged;

        event EventHandler<SuppressParameterTextChangedEventArgs> SuppressParameterTextStateChanged;

        /// <summary>
        /// Both use MediaBeingAddedChangedEventArgs, and their names match the two
        /// IEditingStateSignaller flags that have no events of their own.
        /// </summary>
        event EventHandler<MediaBeingAddedChangedEventArgs> BrandNewMediaBeingAddedChanged;
        event EventHandler<MediaBeingAddedChangedEventArgs> MediaBeingAddedChanged;

        event EventHandler<MediaSelectionChangedEventArgs> MediaSelectionChanged;

        event EventHandler<KeyframeSelectionChangedEventArgs> KeyframeSelectionChanged;

        event EventHandler<WaveFormLoadEventArgs> WaveFormLoaded;

        /// <summary>
        /// ThumbnailLoaded and ParameterThumbnailLoaded share one argument type.
        /// </summary>
        event EventHandler<ThumbnailLoadedEventArgs> ThumbnailLoaded;
        event EventHandler<ThumbnailLoadedEventArgs> ParameterThumbnailLoaded;

        event EventHandler<TimelineZoomRequestEventArgs> TimelineZoomRequest;

        /// <summary>
        /// The Request members here are events, so the implementer raises them and listeners
        /// respond.
        /// </summary>
        event EventHandler<ClipSpeedRequestEventArgs> ClipSpeedRequest;

        event EventHandler<MediaDurationRequestEventArgs> MediaDurationRequest;

        event EventHandler<HotkeyUpdateEventArgs> HotkeyUpdate;

        event EventHandler<ConfigBoolUpdateEventArgs> ConfigBoolUpdate;

        event EventHandler<SpeechToTextRequestEventArgs> SpeechToTextRequest;

        event EventHandler<SmartFocusRequestEventArgs> SmartFocusRequest;

        event EventHandler<DoubleClickOnMediaEventArgs> DoubleClickOnMedia;

        /// <summary>
        /// Marker events use shared Parameter argument types in timeline and media forms, and the
        /// quiz events below reuse the same types.
        /// </summary>
        event EventHandler<ParameterAddedToTimelineEventArgs> MarkerAddedToTimeline;
        event EventHandler<ParameterRemovedFromTimelineEventArgs> MarkerRemovedFromTimeline;
        event EventHandler<ParameterChangedOnTimelineEventArgs> MarkerChangedOnTimeline;
        event EventHandler<ParameterMovedEventArgs> MarkerMovedOnTimeline;

        event EventHandler<ParameterAddedToMediaEventArgs> MarkerAddedToMedia;
        event EventHandler<ParameterRemovedFromMediaEventArgs> MarkerRemovedFromMedia;
        event EventHandler<ParameterChangedOnMediaEventArgs> MarkerChangedOnMedia;
        event EventHandler<ParameterMovedOnMediaEventArgs> MarkerMovedOnMedia;

        /// <summary>
        /// Selection events come in a timeline form and a media form; the quizzes repeat this pair
        /// at QuizSelectionChanged and MediaQuizSelectionChanged.
        /// </summary>
        event EventHandler<ParameterSelectionChangedEventArgs> MarkerSelectionChanged;
        event EventHandler<MediaParameterSelectionChangedEventArgs> MediaMarkerSelectionChanged;

        event EventHandler<DraggingToTimelineTransitionChangedEventArgs> DraggingToTimelineTransitionChanged;

        /// <summary>
        /// Quiz add, move, remove and change events reuse the marker argument types, so a single
        /// handler signature fits both.
        /// </summary>
        event EventHandler<ParameterAddedToTimelineEventArgs> QuizAddedToTimeline;
        event EventHandler<ParameterAddedToMediaEventArgs> QuizAddedToMedia;

        event EventHandler<ParameterMovedEventArgs> QuizMovedOnTimeline;
        event EventHandler<ParameterMovedOnMediaEventArgs> QuizMovedOnMedia;

        event EventHandler<ParameterRemovedFromTimelineEventArgs> QuizRemovedFromTimeline;
        event EventHandler<ParameterChangedOnTimelineEventArgs> QuizChangedOnTimeline;
        event EventHandler<ParameterRemovedFromMediaEventArgs> QuizRemovedFromMedia;
        event EventHandler<ParameterChangedOnMediaEventArgs> QuizChangedOnMedia;

        event EventHandler<ParameterSelectionChangedEventArgs> QuizSelectionChanged;
        event EventHandler<MediaParameterSelectionChangedEventArgs> MediaQuizSelectionChanged;

        event EventHandler<CommandHistoryEventArgs> CommandHistoryChanged;

        event EventHandler<CopyPasteErrorEventArgs> CopyPasteError;
        event EventHandler<TimelineResetEventArgs> TimelineReset;

        #endregion Events

    }
}
