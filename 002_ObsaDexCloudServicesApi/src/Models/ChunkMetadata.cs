/*
 * Describes one chunk by its position and byte size, serialized as "index" and "sizeInBytes".
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models
{
	[DataContract]
	public class ChunkMetadata
	{
		[DataMember(Name = "index")]
		public int Index { get; set; }

		[DataMember(Name = "sizeInBytes")]
		public int SizeInBytes { get; set; }
	}
}
