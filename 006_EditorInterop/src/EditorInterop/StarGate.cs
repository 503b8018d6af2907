namespace EditorInterop
{
    /// <summary>
    /// The composite the gates hand their reporters through: the timeline, mixer and track gates
    /// over one native project manager.
    /// </summary>
    public unsafe class StarGate : BaseStarGate
    {
        private readonly TimelineGate _timelineGate;
        private readonly MixerGate _mixerGate;
        private readonly TrackGate _trackGate;

        public StarGate(void* projectManager)
        {
            _timelineGate = new TimelineGate(this);
            _mixerGate = new MixerGate(this);
            _trackGate = new TrackGate(this);
            _timelineGate.SetBaseProjectManager(projectManager);
            _mixerGate.SetProjectManager(projectManager);
            _trackGate.SetProjectManager(projectManager);
        }

        public override BaseGate GetTimelineGate()
        {
            return _timelineGate;
        }

        public override BaseGate GetMixerGate()
        {
            return _mixerGate;
        }

        public override BaseGate GetTrackGate()
        {
            return _trackGate;
        }
    }
}
