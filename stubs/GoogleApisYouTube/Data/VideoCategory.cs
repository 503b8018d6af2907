// Stand-in for the Google.Apis.YouTube.v3 client (not served): one video category.
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class VideoCategory
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        [JsonProperty("snippet")]
        public virtual VideoCategorySnippet Snippet { get; set; }
    }
}
