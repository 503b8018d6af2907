/*
 * Holds one cached OAuth access token and hands it out. The first token comes through a subclass
 * hook, and an expired one is renewed with a refresh_token grant against the STS. GetAccessToken
 * and GetAccessTokenAsync check the cache in _obsaDexAccessToken. They call
 * GetObsaDexAccessToken(Async) when it is empty and RefreshAccessToken(Async) when IsExpired
 * reports true, then store what comes back. Every token response passes through
 * HandleErrorsFromResponse, which turns a bad status or an OAuth error body into a typed exception
 * before the body is converted to a token.
 */
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Sdk.Common;
using ObsaDex.CloudServices.Sdk.Common.RestSharp;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public abstract class AbstractTokenProvider : IOauth2AccessTokenProvider
	{
		/// <summary>
		/// Resolves to "/OAuth/2/31/Token" and is relative to _stsBaseUrl; it is protected so
		/// subclasses can set it again.
		/// </summary>
		protected string _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";

		protected string _clientId;
		protected string _clientSecret;
		protected string _stsBaseUrl;
		protected string _scope;
		/// <summary>
		/// Null until the first successful fetch unless a subclass seeds it in its constructor, as
		/// ExistingTokenPairAccessTokenProvider does.
		/// </summary>
		protected ObsaDexAccessToken _obsaDexAccessToken;

		protected abstract ObsaDexAccessToken GetObsaDexAccessToken();
		protected abstract Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync();

        protected AbstractTokenProvider(AccessTokenRequestConfig config)
        {
			_clientId = config.ClientId;
			_clientSecret = config.ClientSecret;
			_stsBaseUrl = config.StsBaseUrl;
			_scope = config.Scope;
        }

		/// <summary>
		/// Returns null when nothing is cached, since there is no refresh token to send. It posts a
		/// refresh grant on a new RestClient and returns the new token without caching it;
		/// GetAccessToken does the storing.
		/// </summary>
		public ObsaDexAccessToken RefreshAccessToken()
		{
            if (_obsaDexAccessToken == null) {
                return null;
            }

			var tokenRequest = new RestRequest(_accessTokenPath, Method.POST);
			tokenRequest.AddParameter("refresh_token", _obsaDexAccessToken.RefreshToken, ParameterType.GetOrPost);
			tokenRequest.AddParameter("client_id", _clientId, ParameterType.GetOrPost);
			tokenRequest.AddParameter("client_secret", _clientSecret, ParameterType.GetOrPost);
			tokenRequest.AddParameter("grant_type", "refresh_token", ParameterType.GetOrPost);
			if (!string.IsNullOrEmpty(_scope))
			{
				tokenRequest.AddParameter("scope", _scope, ParameterType.GetOrPost);
			}

			var restClient = new RestClient(_stsBaseUrl);
			var response = restClient.Execute(tokenRequest);

			HandleErrorsFromResponse(response);

			var solvofenAccessToken = ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);
			
			return solvofenAccessToken;
		}

		/// <summary>
		/// With no cached token this returns a null Task rather than a completed one, so callers
		/// must test for null before awaiting.
		/// </summary>
		public Task<ObsaDexAccessToken> RefreshAccessTokenAsync()
		{
            if (_obsaDexAccessToken == null) {
                return null;
            }

			var tokenRequest = new RestRequest(_accessTokenPath, Method.POST);
			tokenRequest.AddParameter("refresh_token", _obsaDexAccessToken.RefreshToken, ParameterType.GetOrPost);
			tokenRequest.AddParameter("client_id", _clientId, ParameterType.GetOrPost);
			tokenRequest.AddParameter("client_secret", _clientSecret, ParameterType.GetOrPost);
			tokenRequest.AddParameter("grant_type", "refresh_token", ParameterType.GetOrPost);
			if (!string.IsNullOrEmpty(_scope))
			{
				tokenRequest.AddParameter("scope", _scope, ParameterType.GetOrPost);
			}

			var restClient = new RestClient(_stsBaseUrl);
			return restClient.ExecuteTaskAsync(tokenRequest)
                .ContinueAndPropagateExceptions(response => {
			        HandleErrorsFromResponse(response);
			        var solvofenAccessToken = ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);
			        
                    return solvofenAccessToken;
		        });
		}

		/// <summary>
		/// Fetches on the first call, refreshes when the cached token has expired, and otherwise
		/// returns the cached token with no network call.
		/// </summary>
		public ObsaDexAccessToken GetAccessToken()
		{
			if (_obsaDexAccessToken == null) {
				_obsaDexAccessToken = GetObsaDexAccessToken();
			} else if (_obsaDexAccessToken.IsExpired()) {
                // The cache is non-null on this branch, so RefreshAccessToken sends a request and
                // either returns a token or throws.
                _obsaDexAccessToken = RefreshAccessToken();
			}
			return _obsaDexAccessToken;
		}

		public Task<ObsaDexAccessToken> GetAccessTokenAsync()
		{
		    if (_obsaDexAccessToken == null) {
		        // The continuation is what writes the fetched token into the cache;
		        // GetObsaDexAccessTokenAsync itself does not.
		        return GetObsaDexAccessTokenAsync()
		            .ContinueAndPropagateExceptions(token => {
		                _obsaDexAccessToken = token;
		                return token;
		            });

		    } else if (_obsaDexAccessToken.IsExpired()) {
		        return RefreshAccessTokenAsync()
		            .ContinueAndPropagateExceptions(token => {
		                _obsaDexAccessToken = token;
		                return token;
		            });
		    } else {
		        // The token is already cached, so this only wraps it in a task scheduled on the
		        // default scheduler.
		        return Task.Factory.StartNew<ObsaDexAccessToken>(() => _obsaDexAccessToken);
            }
		}

		/// <summary>
		/// Any status other than 200 throws UnexpectedServerResponseException at once. A 200 body
		/// is still parsed for OAuth error fields, and only Error == None returns normally. The
		/// email is used just for the credentials message; when it is null, string.Format prints an
		/// empty name.
		/// </summary>
		protected static void HandleErrorsFromResponse(IRestResponse response, string email = null)
		{
			if (response.StatusCode != HttpStatusCode.OK)
			{
				throw new UnexpectedServerResponseException(response.ToErrorString(), response);
			}

			var errorResponse = AccessTokenErrorResponse.Parse(response.Content);

			switch (errorResponse.Error)
			{
				case AccessTokenError.None:
					return;

				case AccessTokenError.InvalidRequest: 
					// A detail other than credentials or scope falls through to the generic
					// exception, which includes the serialized error response.
					switch (errorResponse.ErrorDetail)
					{
						case AccessTokenErrorDetail.InvalidCredentials:
							throw new AuthenticationFailedException(
								string.Format("Authentication failed for user '{0}'. Username or password was invalid.", email));

						case AccessTokenErrorDetail.InvalidScope:
							throw new InvalidScopeException("Requested scope was incorrect.");
					}
					throw new UnexpectedServerResponseException(
						string.Format("Something unexpected went wrong with Access Token request. Response information: {0}", JsonConvert.SerializeObject(errorResponse)), response);

				case AccessTokenError.InvalidClient:
					throw new InvalidClientException("Client id or secret was invalid");

				case AccessTokenError.InvalidGrant:
					throw new InvalidGrantException("Requested grant was invalid");

				default: 
					throw new UnexpectedServerResponseException(
						"Something unexpected went wrong with Access Token request." + response.ToErrorString(), response);
			}
		}
	}
}
