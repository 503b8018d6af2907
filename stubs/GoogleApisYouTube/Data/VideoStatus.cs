// Stand-in for the Google.Apis.YouTube.v3 client (not served): a video's privacy.
using Newtonsoft.Json;

namespace Google.Apis.YouTube.v3.Data
{
    public class VideoStatus
    {
        [JsonProperty("privacyStatus")]
        public virtual string PrivacyStatus { get; set; }
    }
}
