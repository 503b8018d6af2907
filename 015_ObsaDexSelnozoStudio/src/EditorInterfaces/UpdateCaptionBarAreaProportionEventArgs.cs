namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    /// <summary>
    /// The share of the embed size that the caption bar takes.
    /// </summary>
    public class UpdateCaptionBarAreaProportionEventArgs : EventArgs
    {
        public double EmbedCaptionAreaProportion { get; set; }
    }
}
