using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    /// <summary>
    /// Makes storage clients that sign their requests with the given token provider.
    /// </summary>
    public interface IStorageClientFactory
    {
        IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider);
    }
}
