/*
 * Data contract for a stored file's metadata: name, id, completion flag, content URI and uploaded
 * chunks, each read from the camel-case JSON field named in its DataMember attribute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Models
{
    [DataContract]
    public class FileMetadata
    {
        [DataMember(Name = "fileName")]
        public string FileName { get; set; }

        [DataMember(Name = "fileId")]
        public string FileId { get; set; }

        [DataMember(Name = "isComplete")]
        public bool IsComplete { get; set; }

        [DataMember(Name = "contentUri")]
        public Uri ContentUri { get; set; }

        [DataMember(Name = "uploadedChunks")]
        public List<ChunkMetadata> UploadedChunks { get; set; }
    }
}
