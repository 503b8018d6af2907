/*
 * Carries the target mixer, track, time span and two flags for a transition being dragged onto the
 * timeline. Every member is a settable auto-property with no checks on its value.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public class DraggingToTimelineTransitionChangedEventArgs : EventArgs
    {
        public ObjectId MixerId { get; set; }
        public ObjectId TrackId { get; set; }
        public long StartTime { get; set; }
        public long Duration { get; set; }
        public bool IsReplacingAnotherTransition { get; set; }
        public bool IsLegal { get; set; }
    }
}
