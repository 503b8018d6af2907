using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    /// <summary>
    /// Produces concrete implementations of the <see cref="IAssetApi"/> and <see cref="ICollectionApi"/> interfaces
    /// to use the targeted Asset Service API version. 
    /// </summary>
    public class AssetApiFactory : IAssetApiFactory
    {
        /// <summary>
        /// Shared by every client the factory creates.
        /// </summary>
        private readonly ApiConfig _config;

        /// <summary>
        /// Initializes a new instance of <see cref="AssetApiFactory"/> with the configuration
        /// used by the services provided by the factory.
        /// </summary>
        /// <param name="config">The service configuration</param>
        public AssetApiFactory(ApiConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Creates and returns an implementation of the <see cref="IAssetApi"/> from one of
        /// the available implementations based on configuration and the successful authentication
        /// </summary>
        /// <returns>An IAssetApi implementation</returns>
        public IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new AssetApi(accessTokenProvider, _config);
        }

        /// <summary>
        /// Creates and returns an implementation of the <see cref="ICollectionApi"/> from one of
        /// the available implementations based on configuration and the successful authentication
        /// </summary>
        /// <returns>An ICollectionApi implementation</returns>
        public ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new CollectionApi(accessTokenProvider, _config);
        }

        /// <summary>
        /// Creates and returns an unauthenticated implementation of the <see cref="IAssetApi"/>
        /// based on configuration
        /// </summary>
        /// <returns>An IAssetApi implementation</returns>
        public IAssetApi CreateAssetApi()
        {
            return new AssetApi(_config);
        }

        /// <summary>
        /// Creates and returns an unauthenticated implementation of the <see cref="ICollectionApi"/>
        /// based on configuration
        /// </summary>
        /// <returns>An ICollectionApi implementation</returns>
        public ICollectionApi CreateCollectionApi()
        {
            return new CollectionApi(_config);
        }
    }
}
