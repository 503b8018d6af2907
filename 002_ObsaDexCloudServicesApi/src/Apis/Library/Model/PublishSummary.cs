namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// One entry of a destination's or folder's listing.
    /// </summary>
    public class PublishSummary
    {
        public string PublishId { get; set; }
        public PublishType PublishType { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
