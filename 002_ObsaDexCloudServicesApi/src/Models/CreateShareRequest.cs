/*
 * Request for creating a share of a file with a title and privacy setting.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models
{
    public class CreateShareRequest
    {
		public string FileId { get; set; }
		public string Title { get; set; }
		public string Privacy { get; set; }
    }
}
