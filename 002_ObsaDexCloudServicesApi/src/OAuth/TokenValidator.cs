/*
 * Asks the token service whether an access token is valid, with a synchronous POST to the
 * versioned Validate path.
 */
using Newtonsoft.Json.Linq;
using RestSharp;

namespace ObsaDex.CloudServices.Api.OAuth
{
	internal static class TokenValidator
	{
		private static readonly string _validateTokenPath = OAuthConstants.OAuthVersionPath + "Validate";

		public static bool IsValid(string accessToken, AccessTokenRequestConfig config)
		{
			var tokenRequest = new RestRequest(_validateTokenPath, Method.POST);

			tokenRequest.AddParameter("access_token", accessToken, ParameterType.GetOrPost);
			tokenRequest.AddParameter("grant_type", "authorization_code", ParameterType.GetOrPost);
			tokenRequest.AddParameter("client_id", config.ClientId, ParameterType.GetOrPost);
			tokenRequest.AddParameter("detail", "false", ParameterType.GetOrPost);
            // The secret is sent as the SHA-512 hash of the client secret followed by the token
            // being checked.
            tokenRequest.AddParameter("client_secret", HashUtils.HashStringWithSHA512(config.ClientSecret + accessToken), ParameterType.GetOrPost);
			
            if (!string.IsNullOrEmpty(config.Scope))
			{
				tokenRequest.AddParameter("scope", config.Scope, ParameterType.GetOrPost);
			}

			var client = new RestClient(config.StsBaseUrl);
			var response = client.Execute(tokenRequest);

		    var content = JObject.Parse(response.Content);
		    // The token counts as valid when the JSON reply has no top-level error property; a
		    // body that isn't JSON makes JObject.Parse throw.
		    return content["error"] == null;
		}
	}
}
