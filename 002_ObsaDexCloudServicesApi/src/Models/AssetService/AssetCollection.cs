/*
 * Data contract for an asset collection; Name, Title and Description travel under the same wire
 * names.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	[DataContract]
	public class AssetCollection
	{
		[DataMember(Name = "Name")] public string Name { get; set; }

		[DataMember(Name = "Title")] public string Title { get; set; }

		[DataMember(Name = "Description")] public string Description { get; set; }
	}
}
