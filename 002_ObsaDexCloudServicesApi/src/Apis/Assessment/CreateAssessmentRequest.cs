/*
 * The JSON body posted by CreateAssessment; its fields are filled from that method's arguments.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class CreateAssessmentRequest
	{
		public string StorageMediaId { get; set; }
		public string Title { get; set; }
		public string Email { get; set; }
		public bool GatherViewersIdentity { get; set; }
		public string ShareUrl { get; set; }
		public string EmbedUrl { get; set; }

		public CreateAssessmentRequest() { }
	}
}
