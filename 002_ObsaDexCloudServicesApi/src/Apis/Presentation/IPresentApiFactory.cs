using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    /// <summary>
    /// Makes the presentation service's APIs for a token provider.
    /// </summary>
    public interface IPresentApiFactory
    {
        IUserApi CreateUserApi(IOauth2AccessTokenProvider accessTokenProvider);

        IAccountApi CreateAccountApi(IOauth2AccessTokenProvider accessTokenProvider);

        IShareApi CreateShareApi(IOauth2AccessTokenProvider accessTokenProvider);

        IMediaApi CreateMediaApi(IOauth2AccessTokenProvider accessTokenProvider);
    }
}
