using RestSharp;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.RestSharp;
using System;

namespace ObsaDex.CloudServices.Api.Apis
{
    /// <summary>
    /// Shared setup for API clients: base URL, version path and optional token signing.
    /// </summary>
    public abstract class BaseApi
    {
        /// <summary>
        /// The authentication token provider
        /// </summary>
        protected IOauth2AccessTokenProvider _accessTokenProvider;

        /// <summary>
        /// The configuration (e.g., API base URL) used for all API endpoints
        /// </summary>
        protected ApiConfig _config;

        /// <summary>
        /// The partial URL used to build the base API URL for a particular service
        /// </summary>
        private readonly string _apiVersionPath;

        /// <summary>
        /// A flag indicating whether the service requires authentication
        /// </summary>
        private readonly bool _needsAuthentication;

        /// <summary>
        /// The REST client to be used by the Asset API's HTTP operations,
        /// using a variable rather than immediate auto-implementation enables
        /// unit testing by substituting dependencies
        /// </summary>
        private IRestClient _restClient;

        protected BaseApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config, string apiVersionPath, bool needsAuth = true)
        {
            _accessTokenProvider = accessTokenProvider;
            _config = config;
            _apiVersionPath = apiVersionPath;
            _needsAuthentication = needsAuth;
        }

        /// <summary>
        /// Created lazily on first use; a test may inject a client only once, before that first
        /// use.
        /// </summary>
        internal virtual IRestClient RestClient
        {
            get
            {
                return _restClient ?? (_restClient = CreateDefaultRestClient());
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                // Swapping after the client exists would leave earlier calls on a different
                // client.
                if (_restClient != null) throw new InvalidOperationException();
                _restClient = value;
            }
        }

        private IRestClient CreateDefaultRestClient()
        {
            // Unauthenticated clients send no token at all.
            var authenticator = _needsAuthentication ? new ObsaDexOAuthAuthenticator(_accessTokenProvider) : null;

            // build the Rest client
            var restClient = new RestClient(BaseApiUrl)
            {
                Authenticator = authenticator,
            };

            return restClient;
        }

        internal virtual IRestRequest CreateRequest(string resource, Method method = Method.GET)
        {
            var request = new RestRequest(resource, method);

            return request;
        }

        /// <summary>
        /// The API's base URL
        /// </summary>
        private string BaseApiUrl
        {
            get
            {
                var serviceUri = new Uri(_config.BaseUrl);
                // Relative resolution: a version path without a leading slash appends to a base
                // URL ending in "/", while a leading slash would replace the base path.
                var serviceVersionUri = new Uri(serviceUri, _apiVersionPath);

                return serviceVersionUri.AbsoluteUri;
            }
        }
    }
}
