// Stands in for the native boost declarations of the editor host: opaque structs passed by pointer.

namespace boost.detail
{
    public unsafe struct shared_count
    {
        public sp_counted_base* pi_;
    }
    public struct sp_counted_base { }
}

namespace boost
{
    public struct ClipSpeedBehaviorUniquePtr { }
    public struct GroupBehaviorSharedPtr { }
    public struct QuizBehaviorSharedPtr { }
    public struct QuizBehaviorUniquePtr { }
    public struct RemoveBehaviorHolder { }
    public struct RemoveBehaviorSharedPtr { }
    public struct RemoveBehaviorUniquePtr { }
    public struct SpaceInsertingPlayheadDragBehaviorSharedPtr { }
    public struct SpeechToTextManagerSharedPtr { }
    public struct StitchedMediaControllerSharedPtr { }
    public struct TimelineModelUniquePtr { }
    public struct UnlinkAudioBehaviorSharedPtr { }
    public struct VisualEffectsBehaviorSharedPtr { }
    public struct ZoomPanKeyframeBehaviorSharedPtr { }
    public struct MediaReporterPtr { }
    public struct TrackControllerPtr { }
    public struct TransitionControllerPtr { }
    public struct GroupControllerPtr { }
    public struct TrimControllerPtr { }
    public struct MediaControllerPtr { }
    public struct CursorEffectsControllerPtr { }
    public struct AudioEffectsBehaviorSharedPtr { }
    public struct CursorEffectsBehaviorSharedPtr { }
    public struct CaptionControllerPtr { }
    public struct SourceBinControllerSharedPtr { }
    public struct InterpolaterBehaviorSharedPtr { }
    public struct bad_weak_ptr { }
    public struct GoogleDriveBehaviorSharedPtr { }
    public struct jf { }
    public struct n { }
    public struct BehaviorProviderSharedPtr { }
    public struct CursorEffectReporterSharedPtr { }
    public struct ScreenMetaDataReporterSharedPtr { }
    public struct ZoomPanReporterSharedPtr { }
    public struct CalloutReporterSharedPtr { }
    public struct TransitionReporterSharedPtr { }
    public struct GroupReporterSharedPtr { }
    public struct AudioEffectsReporterSharedPtr { }
    public struct ProjectStateSharedPtr { }
    public struct VisualEffectsReporterSharedPtr { }
    public struct CaptionReporterSharedPtr { }
    public struct StitchedMediaReporterSharedPtr { }
    public struct sharedPtrReporter_t { }
}
