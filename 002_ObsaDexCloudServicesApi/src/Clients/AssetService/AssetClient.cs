using System;
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.AssetService;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.AssetService
{
    /// <summary>
    /// Reads are allowed with or without a token provider; create and delete calls need one and
    /// fail fast if it is absent.
    /// </summary>
    public class AssetClient : IAssetClient
    {
        private IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly AssetConfig _config;
        private ICollectionApi _collectionApi;
        private IAssetApi _assetApi;
        private IAssetApiFactory _apiFactory;

        /// <summary>
        /// The default AssetApiFactory is this class's API factory. You can override this property to mock
        /// the APIs it uses for unit testing.
        /// </summary>
        public IAssetApiFactory ApiFactory
        {
            // The factory is built lazily from the configured base asset URL; like ProfileApi, it
            // can be replaced once, and only before first use.
            get { return _apiFactory ?? (_apiFactory = new AssetApiFactory(GetApiConfig())); }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // Once the factory exists, the APIs built from it may already be cached, so
                // swapping it afterwards is refused.
                if (_apiFactory != null)
                {
                    throw new InvalidOperationException();
                }

                _apiFactory = value;
            }
        }

        private ApiConfig GetApiConfig()
        {
            return new ApiConfig(_config.BaseAssetUrl);
        }

        /// <param name="config">A container for the configuration of this client.</param>
        /// <param name="needsAuth">
        /// Whether or not this client should authenticate with the asset service.
        /// This is useful for testing or if unauthenticated calls are allowed.
        /// </param>
        public AssetClient(AssetConfig config, bool needsAuth = true)
        {
            _config = config;

            if (needsAuth)
            {
                // This only builds a client-credentials token provider and does not contact the
                // token service here.
                Authenticate();
            }
        }

        public List<AssetCollection> GetAllCollections()
        {
            CreateApisIfNeeded();
            return _collectionApi.GetAllCollections();
        }

        /// <exception cref="UnauthorizedException">If the client does not have authorization to perform this operation.</exception>
        /// <exception cref="AssetClientException">If the client has not authenticated.</exception>
        /// <exception cref="DuplicateCollectionException">If a collection with this name already exists.</exception>
        public void CreateCollection(string name, string title, string description)
        {
            // Authentication is checked before the APIs are built, so an unauthenticated write
            // fails without creating them.
            VerifyAuthenticated();
            CreateApisIfNeeded();
            var request = new CreateCollectionRequest { Name = name, Title = title, Description = description };
            _collectionApi.CreateCollection(request);
        }

        /// <exception cref="UnauthorizedException">If the client does not have authorization to perform this operation.</exception>
        /// <exception cref="AssetClientException">If the client has not authenticated.</exception>
        public void DeleteCollection(string name)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            _collectionApi.DeleteCollection(name);
        }

        public Asset GetAsset(string collectionName, string assetKey)
        {
            CreateApisIfNeeded();
            return _assetApi.GetAsset(collectionName, assetKey);
        }

        public List<Asset> GetAssetsInCollection(string collectionName)
        {
            CreateApisIfNeeded();
            // A null filter requests the collection's assets without filtering.
            return _assetApi.GetAssetsInCollection(collectionName, null);
        }

        public List<Asset> GetAssetsInCollection(string collectionName, string filter)
        {
            CreateApisIfNeeded();
            return _assetApi.GetAssetsInCollection(collectionName, filter);
        }

        /// <exception cref="UnauthorizedException">If the client does not have authorization to perform this operation.</exception>
        /// <exception cref="AssetClientException">If the client has not authenticated.</exception>
        /// <exception cref="DuplicateAssetException">If an asset with this name already exists.</exception>
        /// <exception cref="AssetApiException">If the asset could not be consumed.</exception>
        public Asset CreateAsset(string collectionName, string assetName, DateTime startDate, DateTime endDate, string content)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            var request = new CreateAssetRequest 
                          { 
                              CollectionName = collectionName, 
                              Name = assetName, 
                              IsTextContent = true,
                              StartDate = startDate,
                              EndDate = endDate,
                              Content = content
                          };

            return _assetApi.CreateAsset(request);
        }

        /// <exception cref="UnauthorizedException">If the client does not have authorization to perform this operation.</exception>
        /// <exception cref="AssetClientException">If the client has not authenticated.</exception>
        public void DeleteAsset(string collectionName, string assetKey)
        {
            VerifyAuthenticated();
            CreateApisIfNeeded();
            _assetApi.DeleteAsset(collectionName, assetKey);
        }

        private void Authenticate()
        {
            AccessTokenRequestConfig renditionRequest = GetAccessTokenRequestConfig();
            _accessTokenProvider = new ClientCredentialAccessTokenProvider(renditionRequest);
        }

        /// <summary>
        /// Each API is created once and cached, with the token provider if there is one and without
        /// it otherwise, so later calls reuse the same objects.
        /// </summary>
        private void CreateApisIfNeeded()
        {
            if (_collectionApi == null)
            {
                if (_accessTokenProvider == null)
                {
                    // Without a token provider the APIs make unauthenticated calls, which is what
                    // happens when needsAuth is false.
                    _collectionApi = ApiFactory.CreateCollectionApi();
                }
                else
                {
                    _collectionApi = ApiFactory.CreateCollectionApi(_accessTokenProvider);
                }
            }

            if (_assetApi != null)
            {
                return;
            }

            if (_accessTokenProvider == null)
            {
                _assetApi = ApiFactory.CreateAssetApi();
            }
            else
            {
                _assetApi = ApiFactory.CreateAssetApi(_accessTokenProvider);
            }
        }

        private AccessTokenRequestConfig GetAccessTokenRequestConfig()
        {
            string clientId = _config.ClientId;
            string clientSecret = _config.ClientSecret;
            string stsUrl = _config.StsUrl;
            Uri redirectUri = _config.RedirectUri;
            return new AccessTokenRequestConfig(clientId, clientSecret, stsUrl, redirectUri, _config.Scope);
        }

        private void VerifyAuthenticated()
        {
            if (_accessTokenProvider == null)
            {
                throw new AssetClientException("You are not authenticated.");
            }
        }
    }
}
