// Stand-in for the Google.Apis.YouTube.v3 client (not served): a video resource.
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class Video
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        [JsonProperty("snippet")]
        public virtual VideoSnippet Snippet { get; set; }

        [JsonProperty("status")]
        public virtual VideoStatus Status { get; set; }
    }
}
