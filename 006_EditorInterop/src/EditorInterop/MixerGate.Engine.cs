using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
    /// <summary>
    /// The managed-to-native half of the gate: each IMixer call goes on to the editor's engine.
    /// </summary>
    public partial class MixerGate
    {
        public virtual void AddTrack(ObjectId mixerId, int index) { Engine.Call("IMixer", nameof(AddTrack), mixerId, index); }
        public virtual void RemoveEmptyTracks(ObjectId mixerId) { Engine.Call("IMixer", nameof(RemoveEmptyTracks), mixerId); }
        public virtual void RemoveTrack(ObjectId trackId) { Engine.Call("IMixer", nameof(RemoveTrack), trackId); }

        public override unsafe void SetReporter(void* reporter)
        {
            HandCallbacks(reporter, "MixerReporter", _trackAddedDelegate, _trackRemovedDelegate);
        }
    }
}
