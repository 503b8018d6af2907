/*
 * Body for posting media metadata. Every property is renamed for the wire, mostly to lower or
 * snake case, such as IsReview to "is_review".
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Models
{
    [DataContract]
    public class PostMediaRequest
    {
        [DataMember(Name = "thumbnails")]
        public List<ThumbnailInfo> Thumbnails { get; set; }

        [DataMember(Name = "title")]
        public string Title { get; set; }

        [DataMember(Name = "description")]
        public string Description { get; set; }

        [DataMember(Name = "latitude")]
        public float? Latitude { get; set; }

        [DataMember(Name = "longitude")]
        public float? Longitude { get; set; }

        [DataMember(Name = "is_review")]
        public bool IsReview { get; set; }

        [DataMember(Name = "date_recorded")]
        public string DateRecorded { get; set; }

        [DataMember(Name = "tags")]
        public string[] Tags { get; set; }

        /// <summary>
        /// Unlike MediaInfo there is no video id, and the XMP, poster and sprite ids go out as file
        /// ids.
        /// </summary>
        [DataMember(Name = "xmpFileId")]
        public string XmpFileId { get; set; }

        [DataMember(Name = "posterFileId")]
        public string PosterFileId { get; set; }

        /// <summary>
        /// The wire name is plural, "spritesFileId", though the property is SpriteFileId; keep this
        /// name exactly when changing the mapping.
        /// </summary>
        [DataMember(Name = "spritesFileId")]
        public string SpriteFileId { get; set; }
    }
}
