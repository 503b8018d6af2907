/*
 * Request body for creating an asset collection, carrying Name, Title and Description under
 * identical wire names.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	[DataContract]
	public class CreateCollectionRequest
	{
		[DataMember(Name = "Name")] public string Name { get; set; }

		[DataMember(Name = "Title")] public string Title { get; set; }

		[DataMember(Name = "Description")] public string Description { get; set; }
	}
}
