namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    /// <summary>
    /// The height, in pixels, of the player controller of the chosen theme.
    /// </summary>
    public class UpdateControllerHeightEventArgs : EventArgs
    {
        public int ControllerHeight { get; set; }
    }
}
