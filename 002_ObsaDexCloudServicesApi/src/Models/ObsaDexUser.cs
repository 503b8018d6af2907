/*
 * User record holding an id, email address, display name and activation flag.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models
{
	public class ObsaDexUser
	{
		public string ObsaDexId { get; set; }
		public string EmailAddress { get; set; }
		public string DisplayName { get; set; }
		public bool IsActivated { get; set; }
	}
}
