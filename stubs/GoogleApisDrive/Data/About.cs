// Stand-in for the Google.Apis.Drive.v2 client (not served): the user's name and storage quota.
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    public class About
    {
        [JsonProperty("name")]
        public virtual string Name { get; set; }

        [JsonProperty("quotaBytesTotal")]
        public virtual long? QuotaBytesTotal { get; set; }

        [JsonProperty("quotaBytesUsed")]
        public virtual long? QuotaBytesUsed { get; set; }
    }
}
