// Stands in for the native EditorMediaLib declarations of the editor host: opaque structs passed by pointer.

namespace EditorMediaLib.Timeline
{
    public struct Timeline { }
}

namespace EditorMediaLib
{
    public struct AudioEffectsReporter { }
    public unsafe struct CalloutInfo
    {
        public long DrawTime;
        public std.WideString FileName;
        public std.WideString FriendlyName;
        public int Type;
        public bool IsHotspot;
    }
    public struct CalloutReporter { }
    public unsafe struct CaptionInfo
    {
        public int MediaId;
        public int KeyframeId;
        public std.WideString Text;
        public long Time;
        public int Justification;
    }
    public struct CaptionReporter { }
    public struct CommandHistoryReporter { }
    public enum CopyPasteErrorType { PasteErrorNone, NoMediaSelected, NonVisualMediaSelected, NotEnoughRoom, CopyOrCutErrorNone, SelectionAcrossMixerForCopyOrCut, NotAllAnimationsOnSameMedia, RangeSelectionHasNoCopyableMedia }
    public unsafe struct CursorClickTimesInfo
    {
        public int MediaId;
        public int ClickCount;
        public double* ClickTimes;
        public int* ClickTypes;
    }
    public unsafe struct CursorEffectInfo
    {
        public int MediaId;
        public int CursorEffectId;
        public double LeadInLength;
    }
    public struct CursorEffectReporter { }
    public struct DoubleKeyframeInfo { }
    public enum EdgeType { EDGE_EXTENDABLE, EDGE_EXTENDED }
    public unsafe struct EditingStateInfo
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool AudioEditingState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool MarkerEditingState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool CaptionEditingState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool ProjectLoadingState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool TransitionDraggingState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool TimelineEnabledState;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public bool QuizEditingState;
    }
    public struct GoogleBasicFileType { }
    public struct GoogleFileType { }
    public unsafe struct GroupInfo
    {
        public int MediaId;
        public int TrackId;
    }
    public struct GroupReporter { }
    public unsafe struct HotkeyInfo
    {
        public int HotkeyType;
        public std.WideString HotkeyString;
    }
    public struct IAudioEffectsBehavior { }
    public struct IBehaviorProvider { }
    public struct ICaptionController { }
    public struct ICAIMessageDlgCallback { }
    public struct IClipSpeedBehavior { }
    public struct IClipboardBehavior { }
    public struct IConfigBehavior { }
    public struct ICursorEffectsBehavior { }
    public struct ICursorEffectsController { }
    public struct IExtendFrameBehavior { }
    public struct IGoogleDriveBehavior { }
    public struct IGroupBehavior { }
    public struct IGroupController { }
    public struct IInterpolaterBehavior { }
    public struct IMP4Constraints { }
    public struct IMarkerBehavior { }
    public struct IMediaController { }
    public struct INuevoConfigUpdater { }
    public struct IQuizBehavior { }
    public struct IRemoveBehavior { }
    public struct ISaveProjectTipCallback { }
    public unsafe struct ISelectionData
    {
        public struct KeyframeInfo { }
    }
    public struct ISmartFocusBehavior { }
    public struct ISourceBinController { }
    public struct ISpaceInsertingPlayheadDragBehavior { }
    public struct ISpeechToTextBehavior { }
    public struct ISpeechToTextManager { }
    public struct ISplitBehavior { }
    public struct IStitchedMediaController { }
    public struct ITabSwitchAndFocusBehavior { }
    public struct IThumbnailLoader { }
    public struct ITimelineZoomBehavior { }
    public struct ITrackController { }
    public struct ITransitionBehavior { }
    public struct ITransitionController { }
    public struct ITrialWatermarkDlgCallback { }
    public struct ITrimController { }
    public struct IUnlinkAudioBehavior { }
    public struct IVisualEffectsBehavior { }
    public struct IZoomPanKeyframeBehavior { }
    public enum KeyframeType {  }
    public struct MarkerReporter { }
    public unsafe struct MediaInfo
    {
        public std.WideString DisplayName;
        public long Duration;
        public long StartTime;
        public long AudioMediaStartTime;
        public int MediaType;
        public long FadeInTime;
        public long FadeOutTime;
        public double Stretch;
        public long TransitionStartAdjust;
        public long TransitionDurationAdjust;
        public int LeftMediaId;
        public int RightMediaId;
        public bool IsOnline;
    }
    public struct MediaProperties { }
    public struct MediaReporter { }
    public struct NuevoReporter { }
    public unsafe struct NuevoRestrictionBundle
    {
        public int MinimumWidth;
        public int MinimumHeight;
        public int MaximumWidth;
        public int MaximumHeight;
        public int MinimumQuizOrTOCWidth;
        public int MinimumQuizOrTOCHeight;
        public bool HasHotspots;
        public int HotspotFrameRateMin;
        public int FrameRateMin;
        public int FrameRateMax;
        public int KeyframeRateMin;
        public int KeyframeRateMax;
        public int VideoBitrateMin;
        public int VideoBitrateMax;
        public double VideoQualityMin;
        public double VideoQualityMax;
        public bool CanHaveMultiFiles;
        public bool HasAudio;
        public bool CanHaveTableOfContents;
        public bool CanHaveCaptions;
        public bool CanHaveQuizzing;
        public bool HasScreenText;
    }
    public unsafe struct NuevoTypes
    {
        public enum NuevoDisplayMode {  }
    }
    public unsafe struct NuevoValueBundle
    {
        public bool ProduceWithController;
        public int NuevoTheme;
        public bool AutoHideControls;
        public bool PauseAtStart;
        public int StartScreenThumbnailType;
        public std.WideString StartScreenThumbnailFileLocation;
        public int EndAction;
        public std.WideString EndActionGoToUrlLocation;
        public bool MaintainEmbedAspectRatio;
        public int EmbedWidth;
        public int EmbedHeight;
        public bool MaintainAspectRatio;
        public int VideoWidth;
        public int VideoHeight;
        public bool IsEditingDimension;
        public bool IsAutoCalculateEmbedDimensions;
        public int FrameRate;
        public int KeyframeRate;
        public int EncodeMode;
        public int VideoBitrate;
        public double VideoQuality;
        public bool MultipleFilesBasedOnMarkers;
        public int EncodingProfile;
        public int EncodingLevel;
        public bool EncodeAudio;
        public int AudioBitrate;
        public bool TableOfContents;
        public bool Searchable;
        public bool Captions;
        public int ClosedCaptioning;
        public bool CaptionsInitiallyVisible;
        public bool Quizzing;
        public bool NumberMarkerEntries;
        public bool TOCInitiallyVisible;
        public int TOCPosition;
        public int MarkerDisplay;
        public bool AllowCommentsForScreencast;
        public int LibraryThumbnailType;
        public std.WideString LibraryThumbnailFileLocation;
    }
    public struct PlayHeadReporter { }
    public struct PlayStateReporter { }
    public struct ProjectState { }
    public struct QuizReporter { }
    public struct Reporter { }
    public struct ScreenMetaDataReporter { }
    public unsafe struct SmartFocus
    {
        public enum SmartFocusOption {  }
    }
    public struct SnapContext { }
    public unsafe struct SpeechToText
    {
        public enum SpeechToTextOption {  }
    }
    public struct StitchedMediaInfo { }
    public struct StitchedMediaReporter { }
    public struct TimelineReporter { }
    public enum TimelineZoomRequestType {  }
    public unsafe struct TrackInfo
    {
        public int TrackId;
        public int MixerId;
        public int TrackIndex;
        public std.WideString TrackName;
        public double TrackHeight;
        public bool IsHidden;
        public bool IsLocked;
    }
    public unsafe struct TransitionInfo
    {
        public std.WideString FileName;
        public int Style;
    }
    public struct TransitionReporter { }
    public unsafe struct VisualEffectsInfo
    {
        public int MediaId;
        public bool IsHotspot;
    }
    public struct VisualEffectsReporter { }
    public struct WaveformLoaderCache { }
    public unsafe struct ZoomPanInfo
    {
        public int MediaId;
        public int ZoomPanId;
        public double LeadInLength;
    }
    public struct ZoomPanReporter { }
    public struct aaw { }
}
