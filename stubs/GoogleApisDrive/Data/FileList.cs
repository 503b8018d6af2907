// Stand-in for the Google.Apis.Drive.v2 client (not served): one page of a file listing.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    public class FileList
    {
        [JsonProperty("items")]
        public virtual IList<File> Items { get; set; }

        [JsonProperty("nextPageToken")]
        public virtual string NextPageToken { get; set; }
    }
}
