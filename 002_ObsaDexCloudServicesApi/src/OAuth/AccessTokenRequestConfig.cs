/*
 * Immutable bundle of client id, secret, STS base URL, scope and redirect URI, set only by the
 * constructor. AbstractTokenProvider copies all but RedirectUri, which SimpleAccessTokenProvider
 * reads itself.
 */
using System;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class AccessTokenRequestConfig
	{
	    public AccessTokenRequestConfig(string clientId, string clientSecret, string stsUrl, Uri redirectUri, string scope)
		{
			ClientId = clientId;
			ClientSecret = clientSecret;
            StsBaseUrl = stsUrl;
			RedirectUri = redirectUri;
			Scope = scope;
		}

		public string ClientId { get; private set; }
		public string ClientSecret { get; private set; }
        public string StsBaseUrl { get; private set; }
		public string Scope { get; private set; }
		public Uri RedirectUri { get; private set; }
	}
}
