/*
 * Extends SourceBinEventArgs with the duration, start time, media type, width and height of an
 * item added to the source bin.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public class SourceBinAddEventArgs : SourceBinEventArgs
    {
        public long Duration { get; set; }
        public long StartTime { get; set; }
        public MediaTypes MediaType { get; set; }
        public long Width { get; set; }
        public long Height { get; set; }
    }
}
