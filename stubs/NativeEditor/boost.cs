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
    public struct aaa { }
    public struct aab { }
    public struct aac { }
    public struct aad { }
    public struct aae { }
    public struct aaf { }
    public struct aag { }
    public struct aaj { }
    public struct aak { }
    public struct aal { }
    public struct aam { }
    public struct aan { }
    public struct bad_weak_ptr { }
    public struct hw { }
    public struct jf { }
    public struct n { }
    public struct o { }
    public struct ot { }
    public struct ou { }
    public struct ov { }
    public struct ow { }
    public struct ox { }
    public struct oy { }
    public struct oz { }
    public struct p { }
    public struct pa { }
    public struct pb { }
    public struct pc { }
    public struct sharedPtrReporter_t { }
}
