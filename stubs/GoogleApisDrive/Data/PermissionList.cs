// Stand-in for the Google.Apis.Drive.v2 client (not served): a file's permissions.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    public class PermissionList
    {
        [JsonProperty("items")]
        public virtual IList<Permission> Items { get; set; }
    }
}
