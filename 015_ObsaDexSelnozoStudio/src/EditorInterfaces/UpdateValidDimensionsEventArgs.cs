namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    /// <summary>
    /// The nearest size the output allows, the answer to a dimensions request.
    /// </summary>
    public class UpdateValidDimensionsEventArgs : EventArgs
    {
        public int ValidWidth { get; set; }

        public int ValidHeight { get; set; }
    }
}
