namespace ObsaDex.CloudServices.Api
{
    /// <summary>
    /// Static class that holds base URLs for APIs
    /// </summary>
    public static class ApiUrls
    {
        /// <summary>
        /// Production endpoints; PresentationConfig uses the storage and presentation ones as
        /// defaults.
        /// </summary>
        public static readonly string StsBaseUrl = "https://signin.obsadex.com";
        public static readonly string StorageBaseUrl = "https://storage.cloud.obsadex.com";
        public static readonly string PresentationBaseUrl = "https://presentation.cloud.obsadex.com";
        public static readonly string AssetBaseUrl = "https://assets.cloud.obsadex.com";
    }
}
