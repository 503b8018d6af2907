// Stand-in for the Google.Apis.YouTube.v3 client (not served): the answer of a category listing.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class VideoCategoryListResponse
    {
        [JsonProperty("items")]
        public virtual IList<VideoCategory> Items { get; set; }
    }
}
