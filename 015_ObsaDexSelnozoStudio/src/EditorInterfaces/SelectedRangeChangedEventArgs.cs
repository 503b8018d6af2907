/*
 * Reports a selected range as a start frame and an end frame; nothing here requires StartFrame to
 * be no greater than EndFrame.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using System;

    public class SelectedRangeChangedEventArgs : EventArgs
    {
        public long StartFrame { get; set; }
        public long EndFrame { get; set; }
    }
}
