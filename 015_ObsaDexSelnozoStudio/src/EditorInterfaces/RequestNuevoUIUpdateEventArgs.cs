namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    /// <summary>
    /// Raised by INuevo when it wants the page's current values; the page answers through BundleUIUpdate.
    /// </summary>
    public class RequestNuevoUIUpdateEventArgs : EventArgs
    {
    }
}
