namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// Puts one stored file into a destination, optionally inside one of its folders (PublishId).
    /// </summary>
    public class PublishRequest
    {
        public string ObsaDexFileId { get; set; }
        public string DestinationId { get; set; }
        public string PublishId { get; set; }
        public string FileName { get; set; }
    }
}
