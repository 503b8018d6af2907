using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using RestSharp.Deserializers;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
    /// <summary>
    /// Wire names match the property names except StartDate and EndDate, which go out as Start and
    /// End and are read by that name.
    /// </summary>
    [DataContract]
    public class Asset
    {
		[DataMember(Name = "AssetKey")]
		public string AssetKey { get; set; }

		[DataMember(Name = "CollectionName")]
		public string CollectionName { get; set; }

		[DataMember(Name = "Content")] 
		public string Content { get; set; }

		[DataMember(Name = "IsTextContent")]
		public bool IsTextContent { get; set; }

		[DataMember(Name = "Name")]
		public string Name { get; set; }

		[DataMember(Name = "Start")]
		[DeserializeAs(Name = "Start")]
		public DateTime StartDate { get; set; }

		[DataMember(Name = "End")]
		[DeserializeAs(Name = "End")]
		public DateTime EndDate { get; set; }
    }
}
