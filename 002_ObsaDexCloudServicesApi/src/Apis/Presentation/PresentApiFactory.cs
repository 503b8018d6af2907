/*
 * Builds the user, account, share and media API clients, passing each the single ApiConfig given
 * at construction together with the caller's access token provider.
 */
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class PresentApiFactory : IPresentApiFactory
    {
        private readonly ApiConfig _config;

        public PresentApiFactory(ApiConfig config)
        {
            // The config is kept and reused for every client this factory makes.
            _config = config;
        }

        public IUserApi CreateUserApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            // Each call creates a new client; nothing is cached between calls.
            return new UserApi(accessTokenProvider, _config);
        }

        public IAccountApi CreateAccountApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new AccountApi(accessTokenProvider, _config);
        }

        public IShareApi CreateShareApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new ShareApi(accessTokenProvider, _config);
        }

        public IMediaApi CreateMediaApi(IOauth2AccessTokenProvider accessTokenProvider)
        {
            return new MediaApi(accessTokenProvider, _config);
        }
    }
}
