/*
 * Data contract for a JSON body whose "missingChunks" array is read into a list of ChunkMetadata.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ObsaDex.CloudServices.Api.Models;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    [DataContract]
	public class MissingChunksResponse
    {
        [DataMember(Name = "missingChunks")]
        public List<ChunkMetadata> MissingChunks { get; set; }
    }
}
