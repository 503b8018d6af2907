namespace MessageGrabber
{
    /// <summary>
    /// A link inside a message's text, as the message JSON holds it; StartIndex and StopIndex
    /// mark its place in the text.
    /// </summary>
    public class Link
    {
        public string Text { get; set; }
        public string Url { get; set; }
        public int StartIndex { get; set; }
        public int StopIndex { get; set; }
    }
}
