/*
 * Gets the first token with the OAuth authorization code grant, sending the code, client
 * credentials and redirect URI. The stored code is sent once and set to null after a successful
 * exchange. Later renewals go through the base refresh path, since the cache is filled by then. A
 * failed exchange throws before the code is cleared, so a later call resends the same code.
 */
using System;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Sdk.Common;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class SimpleAccessTokenProvider : AbstractTokenProvider
	{
        protected readonly Uri _redirectUrl;
        protected readonly RestClient _restClient;
        private string _authCode;

        /// <summary>
        /// config.RedirectUri must be non-null, because GetRequest reads its AbsoluteUri.
        /// </summary>
        public SimpleAccessTokenProvider(string authCode, AccessTokenRequestConfig config) : base(config) {
            this._authCode = authCode;
            this._redirectUrl = config.RedirectUri;
            this._restClient = new RestClient(this._stsBaseUrl);
        }

        /// <summary>
        /// Takes the code as a parameter, so a subclass can exchange a code other than the stored
        /// one.
        /// </summary>
        protected ObsaDexAccessToken GetObsaDexAccessTokenWithAuthCode(string authCode) {
			var response = _restClient.Execute(this.GetRequest(authCode));

			// No email is passed, so a credentials error message shows an empty user name.
			HandleErrorsFromResponse(response);

			var solvofenAccessToken = ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);

			return solvofenAccessToken;
		}

        protected Task<ObsaDexAccessToken> GetObsaDexAccessTokenWithAuthCodeAsync(string authCode) {
			return _restClient.ExecuteTaskAsync(GetRequest(authCode))
                .ContinueAndPropagateExceptions(response => {
			        HandleErrorsFromResponse(response);
			        return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);
		        });
		}

        private RestRequest GetRequest(string authCode) {
			var request = new RestRequest(this._accessTokenPath, Method.POST);
			request.AddParameter("code", authCode, ParameterType.GetOrPost);
			request.AddParameter("client_id", _clientId, ParameterType.GetOrPost);
			// Unlike the password grant, the secret is sent even when it is empty.
			request.AddParameter("client_secret", _clientSecret, ParameterType.GetOrPost);
			request.AddParameter("grant_type", "authorization_code", ParameterType.GetOrPost);
			// AbsoluteUri gives the full escaped URI.
			request.AddParameter("redirect_uri", this._redirectUrl.AbsoluteUri, ParameterType.GetOrPost);
			if (!string.IsNullOrEmpty(this._scope))
			{
				request.AddParameter("scope", _scope, ParameterType.GetOrPost);
			}

            return request;
        }

        protected override ObsaDexAccessToken GetObsaDexAccessToken() {
            var accessToken = GetObsaDexAccessTokenWithAuthCode(_authCode);

			// Cleared only after a token came back.
			_authCode = null;

		    return accessToken;
        }

        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync() {
			var task = GetObsaDexAccessTokenWithAuthCodeAsync(_authCode);

            // The code is cleared in the continuation that handles a successful response.
            return task.ContinueAndPropagateExceptions(token => {
                _authCode = null;
                return token;
            });
        }
	}
}
