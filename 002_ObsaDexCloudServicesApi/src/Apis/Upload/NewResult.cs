/*
 * Data contract mapping the JSON fields "fileId" and "fileUri" onto the new file's properties.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    [DataContract]
    public class NewResult
    {
		[DataMember(Name = "fileId")]
		public string FileId { get; set; }

		[DataMember(Name = "fileUri")]
		public string FileUri { get; set; }
    }
}
