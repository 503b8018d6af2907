/*
 * Fetches OAuth access tokens from the token service with the client-credentials grant, using
 * settings fields from the base provider. The synchronous and the task-based overrides both build
 * the same POST form in GetClientCredentialRequest. They send it through one RestClient created
 * for the service base URL and pass the response to HandleErrorsFromResponse. They then turn the
 * response body into an ObsaDexAccessToken. The optional id given at construction decides which
 * credentials go into the form.
 */
using System.Threading.Tasks;
using ObsaDex.CloudServices.Sdk.Common;
using RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Obtains tokens with the client-credentials grant, optionally on behalf of a obsadex id.
    /// </summary>
    public class ClientCredentialAccessTokenProvider : AbstractTokenProvider
    {
        /// <summary>
        /// Stays null when the single-argument constructor is used, which makes the request carry
        /// the plain client secret.
        /// </summary>
        private readonly string _obsadexId;
        private readonly RestClient _restClient;

        public ClientCredentialAccessTokenProvider(AccessTokenRequestConfig config, string obsadexId) : base(config)
        {
            _obsadexId = obsadexId;
            // The base constructor has run before this body, so the client is built from whatever
            // base URL it left in _stsBaseUrl.
            _restClient = new RestClient(_stsBaseUrl); 
        }

        public ClientCredentialAccessTokenProvider(AccessTokenRequestConfig config) : base(config)
        {
            _restClient = new RestClient(_stsBaseUrl);
        }

        protected override ObsaDexAccessToken GetObsaDexAccessToken()
        {
            var restRequest = GetClientCredentialRequest();
            var response = _restClient.Execute(restRequest);
            
            // Errors are checked before parsing, so the body is converted only once
            // HandleErrorsFromResponse has returned.
            HandleErrorsFromResponse(response, null);

            var token = ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);
            return token;
        }

        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync()
        {
            var restRequest = GetClientCredentialRequest();
            var responseTask = _restClient.ExecuteTaskAsync(restRequest);

            // Runs the same error check and conversion as GetObsaDexAccessToken once the request
            // task has finished.
            return responseTask.ContinueAndPropagateExceptions(response =>
                                                               {
                                                                   HandleErrorsFromResponse(response, null);

                                                                   var token =
                                                                       ObsaDexAccessTokenHelper
                                                                           .ConvertFromStsTokenResponseBody(response.Content);
                                                                   return token;
                                                               });
        }

        private RestRequest GetClientCredentialRequest()
        {
            // Rewrites the shared _accessTokenPath field on every call, setting it to the
            // versioned prefix followed by Token.
            _accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";
            var clientCredentialRequest = new RestRequest(_accessTokenPath, Method.POST);
    
            clientCredentialRequest.AddParameter("client_id", _clientId, ParameterType.GetOrPost);
            // Without a obsadex id, the plain client secret is sent. With one, the id is sent and
            // the secret is replaced by the SHA-512 hash of the secret followed by the id.
            if(string.IsNullOrWhiteSpace(_obsadexId))
            {
                clientCredentialRequest.AddParameter("client_secret", _clientSecret, ParameterType.GetOrPost);
            }
            else
            {
                clientCredentialRequest.AddParameter("obsadex_id", _obsadexId, ParameterType.GetOrPost);
                clientCredentialRequest.AddParameter("client_secret", HashUtils.HashStringWithSHA512(_clientSecret + _obsadexId), ParameterType.GetOrPost);
            }


            // Scope is added only when it is non-empty, and grant_type is always added last with
            // the fixed value client_credentials.
            if (!string.IsNullOrEmpty(_scope))
            {
                clientCredentialRequest.AddParameter("scope", _scope, ParameterType.GetOrPost);
            }
            clientCredentialRequest.AddParameter("grant_type", "client_credentials", ParameterType.GetOrPost);
            return clientCredentialRequest;
        }
    }
}
