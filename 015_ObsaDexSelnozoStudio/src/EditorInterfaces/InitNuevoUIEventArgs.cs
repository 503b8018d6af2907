namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    /// <summary>
    /// Raised by INuevo when the page opens: the display mode, the limits of the output and the current values.
    /// </summary>
    public class InitNuevoUIEventArgs : EventArgs
    {
        public NuevoDisplayMode DisplayMode { get; set; }

        public NuevoRestrictionBundle RestrictionBundle { get; set; }

        public NuevoValueBundle ValueBundle { get; set; }
    }
}
