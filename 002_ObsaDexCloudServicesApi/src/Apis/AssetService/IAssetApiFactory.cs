using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    /// <summary>
    /// Interface for factory that produces concrete implementations of the <see cref="ICollectionApi"/>
    /// and <see cref="IAssetApi"/> interfaces
    /// </summary>
    public interface IAssetApiFactory
    {
        /// <summary>
        /// Creates and returns an implementation of the <see cref="IAssetApi"/>
        /// </summary>
        /// <returns>An IAssetApi implementation</returns>
        IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider);

        /// <summary>
        /// Creates and returns an implementation of the <see cref="ICollectionApi"/> 
        /// </summary>
        /// <returns>An ICollectionApi implementation</returns>
        ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider);

        /// <summary>
        /// Client with no token; requests go unsigned.
        /// </summary>
        IAssetApi CreateAssetApi();

        /// <summary>
        /// Collection client with no token; requests go unsigned.
        /// </summary>
        ICollectionApi CreateCollectionApi();
        
    }
}
