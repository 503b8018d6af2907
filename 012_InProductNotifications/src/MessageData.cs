using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace InProductNotifications
{
    /// <summary>
    /// A message as the popup shows it and the cache file keeps it, with its read flag.
    /// </summary>
    public class MessageData : VmBase
    {
        public string UniqueId { get; set; }
        public string Text { get; set; }
        public DateTime Timestamp { get; set; }
        public string Avatar { get; set; }
        public List<Link> Links { get; set; }
        public string Username { get; set; }
        public string Handle { get; set; }

        private bool _read;
        public bool Read
        {
            get { return _read; }
            set { _read = value; OnPropertyChanged("Read"); }
        }

        /// <summary>
        /// The age of the message as the list shows it; the popup view model raises it every second.
        /// </summary>
        [JsonIgnore]
        public string TimeStamp
        {
            get
            {
                var age = DateTime.Now - Timestamp;
                if (age.TotalMinutes < 1)
                    return "just now";
                if (age.TotalHours < 1)
                    return string.Format("{0} min ago", (int)age.TotalMinutes);
                if (age.TotalDays < 1)
                    return string.Format("{0} h ago", (int)age.TotalHours);
                return Timestamp.ToShortDateString();
            }
        }
    }
}
