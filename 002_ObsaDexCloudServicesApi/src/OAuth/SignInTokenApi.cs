/*
 * Requests sign-in tokens from the STS, authorizing each call with the bearer token from an
 * IOauth2AccessTokenProvider. The class is its own RestSharp authenticator, so each Execute calls
 * Authenticate, and GetAccessToken may fetch or refresh a token at that moment. Both token methods
 * post to the same resource, and the domain-restricted variant adds form parameters. Every
 * response goes through HandleErrorsFromResponse, and only a 201 Created result is returned.
 */
using System.Net;
using RestSharp;
using RestSharp.Authenticators;
using ObsaDex.CloudServices.Api.Apis.Errors;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class SignInTokenApi : ISignInTokenApi, IAuthenticator
    {
        private const string SignInTokenPath = "SignInToken";

        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly RestClient _restClient;

        public SignInTokenApi(IOauth2AccessTokenProvider accesstokenProvider, string stsBaseUrl)
        {
            _accessTokenProvider = accesstokenProvider;
            // The base URL already ends in the version path, so the resource "SignInToken"
            // resolves to ".../OAuth/2/31/SignInToken".
            _restClient = new RestClient(stsBaseUrl + OAuthConstants.OAuthVersionPath) { Authenticator = this };
        }

        public ObsaDexSignInToken GetSignInToken()
        {
            // DateFormat "r" tells RestSharp to read dates in the body as RFC 1123 when it fills
            // ObsaDexSignInToken.
            var request = new RestRequest
                {
                    Resource = SignInTokenPath,
                    Method = Method.POST,
                    DateFormat = "r",
                };

            var response = _restClient.Execute<ObsaDexSignInToken>(request);
            HandleErrorsFromResponse(response);

            return response.Data;
        }

        public ObsaDexSignInToken GetDomainRestrictedSigninToken()
        {
            // An empty restriction is blank, so only domain_restricted_session is sent.
            return this.GetDomainRestrictedSigninToken(string.Empty);
        }

        public ObsaDexSignInToken GetDomainRestrictedSigninToken(string sessionAuthorizationRestriction)
        {
            var request = new RestRequest
                {
                    Resource = SignInTokenPath,
                    Method = Method.POST,
                    DateFormat = "r",
                };
            request.AddParameter("domain_restricted_session", "true");
            // A null, empty or whitespace restriction sends no session_authorization_restriction
            // parameter.
            if (!string.IsNullOrWhiteSpace(sessionAuthorizationRestriction))
            {
                request.AddParameter("session_authorization_restriction", sessionAuthorizationRestriction);
            }

            var response = _restClient.Execute<ObsaDexSignInToken>(request);
            HandleErrorsFromResponse(response);

            return response.Data;
        }

        /// <summary>
        /// The call succeeds only on 201 Created. A 403 becomes UnauthorizedException, and any
        /// other code, including 200, becomes UnexpectedServerResponseException carrying the
        /// response.
        /// </summary>
        protected static void HandleErrorsFromResponse(IRestResponse response)
        {
            if (response.StatusCode == HttpStatusCode.Forbidden)
            {
                throw new UnauthorizedException("Server returned a forbidden status code to SignInToken call.");
            }
            else if (response.StatusCode != HttpStatusCode.Created)
            {
                throw new UnexpectedServerResponseException(
                    string.Format(
                        "Server returned unexpected status code of {0} to SignInToken call.",
                        response.StatusCode),
                    response);
            }
        }

        public void Authenticate(IRestClient client, IRestRequest request)
        {
            // With no provider the request goes out without an Authorization header.
            if (_accessTokenProvider != null)
            {
                request.AddHeader("Authorization", string.Format("Bearer {0}", _accessTokenProvider.GetAccessToken().AccessToken));
            }
        }
    }
}
