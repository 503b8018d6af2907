using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// Publishes stored files to destinations; each entry starts its own job.
    /// </summary>
    public class PutFileRequest
    {
        public List<PublishRequest> PublishRequests { get; set; }
    }
}
