/*
 * Configuration consumed by AssetClient. The base URL feeds the asset and collection APIs, while
 * the credentials, STS URL, redirect URI and scope build the client-credential token request.
 */
using System;
using ObsaDex.CloudServices.Api.Apis;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    public class AssetConfig : BaseClientConfig
    {
        /// <summary>
        /// The client's redirect URI. Pass this if you are authenticating this client
        /// with a particlar identity server.
        /// </summary>
        public Uri RedirectUri { get; private set; }
        public string BaseAssetUrl { get; private set; }
        public string Scope { get; private set; }

        /// <summary>
        /// Chains first, so the default URL is set and then overwritten here; reversing the order
        /// would keep the default URL.
        /// </summary>
        public AssetConfig(string baseAssetUrl, string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope) 
            : this(clientId, clientSecret, redirectUri, stsUrl, scope)
        {
            BaseAssetUrl = baseAssetUrl;
        }

        /// <summary>
        /// Falls back to ApiUrls.AssetBaseUrl; the id, secret and STS URL go to the base class.
        /// </summary>
        public AssetConfig(string clientId, string clientSecret, Uri redirectUri, string stsUrl, string scope) : base(clientId, clientSecret, stsUrl)
        {
            BaseAssetUrl = ApiUrls.AssetBaseUrl;
            RedirectUri = redirectUri;
            Scope = scope;
        }

        /// <summary>
        /// Leaves every credential, the redirect URI and the scope null, and sets only the URL.
        /// </summary>
        public AssetConfig(string baseAssetUrl) : this(null, null, null, null, null)
        {
            BaseAssetUrl = baseAssetUrl;
        }

        public AssetConfig() : this(null, null, null, null, null)
        {
            BaseAssetUrl = ApiUrls.AssetBaseUrl;
        }
    }
}
