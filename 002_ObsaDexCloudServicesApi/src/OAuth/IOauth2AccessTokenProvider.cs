using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Hands out the OAuth 2 access token that signs API requests.
    /// </summary>
    public interface IOauth2AccessTokenProvider
    {
        ObsaDexAccessToken GetAccessToken();

        Task<ObsaDexAccessToken> GetAccessTokenAsync();
    }
}
