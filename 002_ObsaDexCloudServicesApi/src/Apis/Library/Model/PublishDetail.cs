namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A file publish with what is needed to fetch it.
    /// </summary>
    public class PublishDetail
    {
        public string PublishId { get; set; }
        public PublishType PublishType { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string FileSizeInBytes { get; set; }
        public string DownloadUrl { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
