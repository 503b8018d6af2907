using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// The jobs started by a PutFileRequest, in the order of its entries.
    /// </summary>
    public class PutFileResponse
    {
        public List<CreateJobResponse> Jobs { get; set; }
    }
}
