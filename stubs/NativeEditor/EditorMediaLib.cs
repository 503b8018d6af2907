// Stands in for the native EditorMediaLib declarations of the editor host: opaque structs passed by pointer.

namespace EditorMediaLib.Timeline
{
    public struct Timeline { }
}

namespace EditorMediaLib
{
    public struct AudioEffectsReporter { }
    public struct CalloutInfo { }
    public struct CalloutReporter { }
    public struct CaptionInfo { }
    public struct CaptionReporter { }
    public struct CommandHistoryReporter { }
    public enum CopyPasteErrorType { None, Collapsed, FutureTrackHasMultipleItems, FutureTrackHasNoExistingItems, IncompatibleMedia, IncorrectPasteTarget, InternalError, MalformedXml }
    public struct CursorClickTimesInfo { }
    public struct CursorEffectInfo { }
    public struct CursorEffectReporter { }
    public struct DoubleKeyframeInfo { }
    public enum EdgeType { EDGE_EXTENDABLE, EDGE_EXTENDED }
    public struct EditingStateInfo { }
    public struct GoogleBasicFileType { }
    public struct GoogleFileType { }
    public struct GroupInfo { }
    public struct GroupReporter { }
    public struct HotkeyInfo { }
    public struct IAudioEffectsBehavior { }
    public struct IBehaviorProvider { }
    public struct ICaptionController { }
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
    public struct MediaInfo { }
    public struct MediaProperties { }
    public struct MediaReporter { }
    public struct NuevoReporter { }
    public struct NuevoRestrictionBundle { }
    public unsafe struct NuevoTypes
    {
        public enum NuevoDisplayMode {  }
    }
    public struct NuevoValueBundle { }
    public struct PlayHeadReporter { }
    public struct PlayStateReporter { }
    public struct ProjectState { }
    public struct QuizReporter { }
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
    public struct TrackInfo { }
    public struct TransitionInfo { }
    public struct TransitionReporter { }
    public struct VisualEffectsInfo { }
    public struct VisualEffectsReporter { }
    public struct WaveformLoaderCache { }
    public struct ZoomPanInfo { }
    public struct ZoomPanReporter { }
    public struct aaw { }
}
