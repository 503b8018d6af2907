namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A listing entry as the library service sends it; its type is still text.
    /// </summary>
    public class PublishSummaryResponseModel
    {
        public string PublishId { get; set; }
        public string PublishType { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }
        public string ThumbnailUrl { get; set; }
    }
}
