/*
 * Async counterparts of an authenticated Execute: each gets a token from the provider
 * asynchronously, adds it as a bearer header when none is present, then sends the request. Token
 * and request failures both reach the caller through the single returned task.
 */
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common;

namespace ObsaDex.CloudServices.Api.RestSharp
{
    public static class RestRequestExtensions
    {
        public static Task<IRestResponse> AuthenticateAndExecuteTaskAsync(this IRestClient client, IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider)
        {
            // With no provider, the token is null, so no header is added and the request goes out
            // with whatever headers it already has.
            return (accessTokenProvider != null
                ? accessTokenProvider.GetAccessTokenAsync()
                : Task.Factory.StartNew(() => default(ObsaDexAccessToken))).ContinueAndPropagateExceptions(token =>
                        {
                            var hasAuthorizationHeader = request.Parameters.Any( p => p.Name.Equals("Authorization", System.StringComparison.OrdinalIgnoreCase));

                            if (token != null && !hasAuthorizationHeader)
                            {                        
                                request.AddHeader("Authorization", "Bearer " + token.AccessToken);
                            }

                            var task = client.ExecuteTaskAsync(request);
                            // The outer continuation yields a task of a task. Unwrap flattens it
                            // into one task that finishes when the HTTP response arrives.
                            return task.ContinueAndPropagateExceptions(response => response);
                        }).Unwrap();
        }

        /// <summary>
        /// Same flow as above, but RestSharp also deserializes the body into response.Data as T.
        /// </summary>
        public static Task<IRestResponse<T>> AuthenticateAndExecuteTaskAsync<T>(this IRestClient client, IRestRequest request, IOauth2AccessTokenProvider accessTokenProvider) where T : new()
        {
            return (accessTokenProvider != null
                ? accessTokenProvider.GetAccessTokenAsync()
                : Task.Factory.StartNew(() => default(ObsaDexAccessToken))).ContinueAndPropagateExceptions(token =>
                        {
                            var hasAuthorizationHeader = request.Parameters.Any( p => p.Name.Equals("Authorization", System.StringComparison.OrdinalIgnoreCase));

                            if (token != null && !hasAuthorizationHeader)
                            {                        
                                request.AddHeader("Authorization", "Bearer " + token.AccessToken);
                            }

                            var task = client.ExecuteTaskAsync<T>(request);
                            return task.ContinueAndPropagateExceptions(response => response);
                        }).Unwrap();
        }
    }
}
