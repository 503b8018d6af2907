namespace ObsaDex.CloudServices.Api.Apis
{
    /// <summary>
    /// Holds the base address shared by the service clients.
    /// </summary>
    public class ApiConfig
    {
        private readonly string _baseUrl;

        public string BaseUrl
        {
            get { return _baseUrl; }
        }

        /// <param name="baseUrl">the service's base address, including trailing slash</param>
        public ApiConfig(string baseUrl)
        {
            // Stored as given with no check; a missing trailing slash can drop the last path
            // segment when relative resources are resolved against it.
            _baseUrl = baseUrl;
        }
    }
}
