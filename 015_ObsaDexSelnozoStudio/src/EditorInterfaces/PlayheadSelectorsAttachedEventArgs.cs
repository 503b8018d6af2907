/*
 * Reports two independent flags, one for the start playhead selector and one for the end selector
 * being attached.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using System;

    public class PlayheadSelectorsAttachedEventArgs : EventArgs
    {
        public bool StartAttached { get; set; }
        public bool EndAttached { get; set; }
    }
}
