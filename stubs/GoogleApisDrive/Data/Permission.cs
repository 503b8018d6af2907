// Stand-in for the Google.Apis.Drive.v2 client (not served): who may reach a file, and how.
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    public class Permission
    {
        [JsonProperty("name")]
        public virtual string Name { get; set; }

        [JsonProperty("value")]
        public virtual string Value { get; set; }

        [JsonProperty("type")]
        public virtual string Type { get; set; }

        [JsonProperty("role")]
        public virtual string Role { get; set; }

        [JsonProperty("withLink")]
        public virtual bool? WithLink { get; set; }
    }
}
