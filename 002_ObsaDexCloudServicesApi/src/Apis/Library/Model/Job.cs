namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// State of a publish job. Status is the service's text ("pending", "running", "complete",
    /// "failed"); PublishId and Url are set once it is complete.
    /// </summary>
    public class Job
    {
        public string JobId { get; set; }
        public string Status { get; set; }
        public int PercentComplete { get; set; }
        public string PublishId { get; set; }
        public string Url { get; set; }
        public string ErrorMessage { get; set; }
    }
}
