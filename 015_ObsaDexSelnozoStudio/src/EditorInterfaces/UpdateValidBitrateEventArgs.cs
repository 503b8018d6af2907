namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    /// <summary>
    /// The bitrate the chosen H.264 level allows.
    /// </summary>
    public class UpdateValidBitrateEventArgs : EventArgs
    {
        public int ValidBitrate { get; set; }
    }
}
