using System;
using System.Collections.Generic;

namespace MessageGrabber
{
    /// <summary>
    /// One notification as the JSON in an asset's Content holds it.
    /// </summary>
    public class Message
    {
        public string UniqueId { get; set; }
        public string Text { get; set; }
        public DateTime CreationTime { get; set; }
        public string Avatar { get; set; }
        public List<Link> Links { get; set; }
        public string Username { get; set; }
        public string Handle { get; set; }
    }
}
