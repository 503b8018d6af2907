using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.Editor.ViewModel;


namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    /// <summary>
    /// Builds and reloads audio waveforms for media on the timeline.
    /// </summary>
    public interface IWaveformProvider
    {
        void UpdateWaveform(MediaViewModelBase media);
        void LoadWaveform(ObjectId waveformId);
        void UpdateAllWaveforms();
        /// <summary>
        /// This overload limits the refresh to the media of one list host instead of the whole
        /// timeline.
        /// </summary>
        void UpdateAllWaveforms(IMediaListHost mediaListHost);

        /// <summary>
        /// Boolean value indicates whether waveform should be drawn straight across,
        /// or mirrored below the horizontal axis.
        /// </summary>
        bool DrawDoubleSidedWaveforms { get; }
    }
}
