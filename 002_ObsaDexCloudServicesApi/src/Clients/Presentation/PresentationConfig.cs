/*
 * Settings for PresentationClient: the service URLs, redirect URI and scope, added to the base
 * client id, secret and STS URL.
 */
namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    public class PresentationConfig : BaseClientConfig
    {
        public System.Uri RedirectUri { get; private set; }
        public string BasePresentUrl { get; private set; }
        public string BaseStorageUrl { get; private set; }
        public string Scope { get; private set; }

        /// <summary>
        /// Chains to the shorter constructor, which fills both URLs from ApiUrls, then overwrites
        /// them with the given values, null included.
        /// </summary>
        public PresentationConfig(string basePresentUrl, string baseStorageUrl, string clientId, string clientSecret, System.Uri redirectUri, string stsUrl, string scope) :
            this(clientId, clientSecret, redirectUri, stsUrl, scope)
        {
            BasePresentUrl = basePresentUrl;
            BaseStorageUrl = baseStorageUrl;
        }

        public PresentationConfig(string clientId, string clientSecret,
            System.Uri redirectUri, string stsUrl, string scope)
            : base(clientId, clientSecret, stsUrl)
        {
            BasePresentUrl = ApiUrls.PresentationBaseUrl;
            BaseStorageUrl = ApiUrls.StorageBaseUrl;
            RedirectUri = redirectUri;
            Scope = scope;
        }
    }
}
