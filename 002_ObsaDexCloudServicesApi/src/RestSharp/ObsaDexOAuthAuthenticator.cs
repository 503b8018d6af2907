/*
 * RestSharp authenticator that adds an OAuth bearer token to each blocking request made by a
 * client that uses it.
 */
using System.Linq;
using RestSharp;
using RestSharp.Authenticators;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.RestSharp
{
    public class ObsaDexOAuthAuthenticator: IAuthenticator
    {
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;

        public ObsaDexOAuthAuthenticator(IOauth2AccessTokenProvider accessTokenProvider) 
        {
            _accessTokenProvider = accessTokenProvider;
        }

        public void Authenticate(IRestClient client, global::RestSharp.IRestRequest request)
        {
            // The match is case-insensitive and checks every parameter, whatever its type. A token
            // is fetched synchronously from the provider only when no parameter of that name
            // exists.
            var hasAuthorizationHeader = request.Parameters.Any( p => p.Name.Equals("Authorization", System.StringComparison.OrdinalIgnoreCase));

            if (!hasAuthorizationHeader)            
                request.AddHeader("Authorization", "Bearer " + _accessTokenProvider.GetAccessToken().AccessToken);            
        }
    }
}
