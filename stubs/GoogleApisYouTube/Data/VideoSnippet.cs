// Stand-in for the Google.Apis.YouTube.v3 client (not served): a video's title, description, tags
// and category.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class VideoSnippet
    {
        [JsonProperty("title")]
        public virtual string Title { get; set; }

        [JsonProperty("description")]
        public virtual string Description { get; set; }

        [JsonProperty("tags")]
        public virtual IList<string> Tags { get; set; }

        [JsonProperty("categoryId")]
        public virtual string CategoryId { get; set; }
    }
}
