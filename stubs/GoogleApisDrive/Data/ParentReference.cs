// Stand-in for the Google.Apis.Drive.v2 client (not served): a file's parent folder.
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    public class ParentReference
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }
    }
}
