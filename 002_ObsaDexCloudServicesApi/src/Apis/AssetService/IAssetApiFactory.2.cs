using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.AssetService
{
    /// <summary>
    /// Builds the asset and collection clients. The parameterless overloads supply their own token
    /// provider.
    /// </summary>
    public interface IAssetApiFactory
    {
        IAssetApi CreateAssetApi(IOauth2AccessTokenProvider accessTokenProvider);
        ICollectionApi CreateCollectionApi(IOauth2AccessTokenProvider accessTokenProvider);

        IAssetApi CreateAssetApi();
        ICollectionApi CreateCollectionApi();
    }
}
