/*
 * Request for changing the privacy of a shared file.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models
{
	public class UpdateShareRequest
	{
		public string FileId { get; set; }
		public string Privacy { get; set; }
	}
}
