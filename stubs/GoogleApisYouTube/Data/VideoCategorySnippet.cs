// Stand-in for the Google.Apis.YouTube.v3 client (not served): a category's title and whether
// videos may be filed under it.
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class VideoCategorySnippet
    {
        [JsonProperty("title")]
        public virtual string Title { get; set; }

        [JsonProperty("assignable")]
        public virtual bool? Assignable { get; set; }
    }
}
