/*
 * One named metadata value, sent in bulk by FileMetadataApi's Set calls.
 */
namespace ObsaDex.CloudServices.Api.Apis.Upload
{
    public class MetadataEntry
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
