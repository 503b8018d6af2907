/*
 * Keeps one storage base URL and builds a new StorageClient from it and the caller's access token
 * provider on every Create call.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class StorageClientFactory : IStorageClientFactory
    {
        private readonly string _baseStorageUrl;

        public StorageClientFactory(string baseStorageUrl)
        {
            _baseStorageUrl = baseStorageUrl;
        }

        public IStorageClient Create(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new StorageClient(accessTokenProvider, _baseStorageUrl);
        }
    }
}
