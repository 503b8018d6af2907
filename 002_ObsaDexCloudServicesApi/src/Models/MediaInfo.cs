/*
 * Media metadata with a list of thumbnails, each an offset plus a list of integers in rect. The
 * classes have no data-contract attributes, so the wire names are not mapped here as they are in
 * PostMediaRequest.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Models
{
    public class ThumbnailInfo
    {
        public int offset { get; set; }
        public List<int> rect { get; set; }
    }

    public class MediaInfo
    {
        public List<ThumbnailInfo> Thumbnails { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public float? Latitude { get; set; }
        public float? Longitude { get; set; }
        public bool IsReview { get; set; }
        public string DateRecorded { get; set; }
        public string[] Tags { get; set; }
        public string VideoId { get; set; }
        public string XmpId { get; set; }
        public string PosterId { get; set; }
        public string SpriteId { get; set; }
    }
}
