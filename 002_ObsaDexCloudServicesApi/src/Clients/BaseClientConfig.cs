/*
 * Holds the client id, secret and Security Token Service URL. The setters are private, so these
 * values are fixed once the constructor runs. AssetClient reads them to request tokens.
 */
namespace ObsaDex.CloudServices.Api.Clients
{
    public class BaseClientConfig
    {
        public string ClientId { get; private set; }
        public string ClientSecret { get; private set; }

        /// <summary>
        /// The URL to the Security Token Service
        /// </summary>
        public string StsUrl { get; private set; }

        public BaseClientConfig(string clientId, string clientSecret, string stsUrl)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
            StsUrl = stsUrl;
        }
    }
}
