/*
 * Signals a timeline reset; it carries no data, so the event alone is the message.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    public class TimelineResetEventArgs : EventArgs
    {
    }
}
