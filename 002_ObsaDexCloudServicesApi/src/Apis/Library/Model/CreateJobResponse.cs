namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A job the library service started to put a file in a destination.
    /// </summary>
    public class CreateJobResponse
    {
        public string JobId { get; set; }
        public string DestinationId { get; set; }
    }
}
