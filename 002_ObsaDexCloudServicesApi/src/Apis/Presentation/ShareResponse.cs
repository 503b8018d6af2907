/*
 * Share record returned by ShareApi's create and get calls; every property is a DataMember, so
 * data-contract serializers include it by name.
 */
using System.Runtime.Serialization;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    [DataContract]
    public class ShareResponse
    {
        [DataMember]
        public string FileId { get; set; }

        [DataMember]
        public string Hash { get; set; }

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Privacy { get; set; }
    }
}
