/*
 * One file's metadata record as FileMetadataApi returns it.
 */
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class MetadataResponse
    {
        public MetadataResponse()
        {
            // Starts empty, so a new instance has a non-null list even if no metadata is filled
            // in.
            Metadata = new List<MetadataEntry>();
        }

        public List<MetadataEntry> Metadata { get; set; }

        public string Id { get; set; }
        public bool IsReady { get; set; }
        public DateTime UploadDateTime { get; set; }
        public long ViewCount { get; set; }
        public Uri ContentUrl { get; set; }
    }
}
