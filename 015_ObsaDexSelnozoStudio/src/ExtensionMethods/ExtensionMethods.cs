namespace ObsaDex.SelnozoStudio.ExtensionMethods
{
    using System;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Helpers over the visual tree used by the timeline's behaviours and panels.
    /// </summary>
    public static class ExtensionMethods
    {
    }
}
