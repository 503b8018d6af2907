/*
 * Token provider for callers that already hold a token pair. The constructor seeds the cache, so
 * GetAccessToken returns it until it expires and then refreshes with its refresh token. If the
 * seed is null, the fetch hook returns null every time.
 */
using System.Threading.Tasks;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class ExistingTokenPairAccessTokenProvider : AbstractTokenProvider
    {
        public ExistingTokenPairAccessTokenProvider(AccessTokenRequestConfig config, ObsaDexAccessToken solvofenAccessToken) : base(config) {
            _obsaDexAccessToken = solvofenAccessToken;
        }

        protected override ObsaDexAccessToken GetObsaDexAccessToken() {
            return _obsaDexAccessToken;
        }

        /// <summary>
        /// Returns an already completed task carrying the seeded token, with no request and no
        /// thread switch.
        /// </summary>
        protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync() {
            var taskCompletionSource = new TaskCompletionSource<ObsaDexAccessToken>();
			taskCompletionSource.SetResult(_obsaDexAccessToken);
			return taskCompletionSource.Task;
        }
    }
}
