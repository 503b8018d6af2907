// Stand-in for the Google.Apis.Drive.v2 client (not served): a Drive file or folder.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Google.Apis.Drive.v2.Data
{
    /// <summary>
    /// This stub maps only these fields; the real Drive v2 File has many more, and those are
    /// dropped here when a response is read.
    /// </summary>
    public class File
    {
        [JsonProperty("id")]
        public virtual string Id { get; set; }

        [JsonProperty("title")]
        public virtual string Title { get; set; }

        [JsonProperty("mimeType")]
        public virtual string MimeType { get; set; }

        [JsonProperty("parents")]
        public virtual IList<ParentReference> Parents { get; set; }

        [JsonProperty("labels")]
        public virtual LabelsData Labels { get; set; }

        [JsonProperty("sharedWithMeDate")]
        public virtual DateTime? SharedWithMeDate { get; set; }

        [JsonProperty("modifiedDate")]
        public virtual DateTime? ModifiedDate { get; set; }

        [JsonProperty("userPermission")]
        public virtual Permission UserPermission { get; set; }

        [JsonProperty("exportLinks")]
        public virtual IDictionary<string, string> ExportLinks { get; set; }

        [JsonProperty("fileExtension")]
        public virtual string FileExtension { get; set; }

        [JsonProperty("fileSize")]
        public virtual long? FileSize { get; set; }

        [JsonProperty("downloadUrl")]
        public virtual string DownloadUrl { get; set; }

        [JsonProperty("alternateLink")]
        public virtual string AlternateLink { get; set; }

        public class LabelsData
        {
            [JsonProperty("trashed")]
            public virtual bool? Trashed { get; set; }
        }
    }
}
