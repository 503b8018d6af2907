/*
 * Hands out the timeline, mixer and track interfaces from one object.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface IStar
    {
        ITimeline GetTimelineInterface();
        IMixer GetMixerInterface();
        ITrack GetTrackInterface();
    }
}
