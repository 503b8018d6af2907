/*
 * Gets the first token with the OAuth password grant, sending the user's email as username along
 * with the password. Both fetch methods build the same request through GetRequest on one
 * RestClient made in the constructor. They pass the email to HandleErrorsFromResponse so a
 * credentials failure names the user. Refreshing afterwards is left to the base class.
 */
using System.Threading.Tasks;
using RestSharp;
using ObsaDex.CloudServices.Sdk.Common;

namespace ObsaDex.CloudServices.Api.OAuth
{
	public class ResourceOwnerPasswordCredentialAccessTokenProvider : AbstractTokenProvider
	{
		private readonly string _email;
		private readonly string _password;
		private readonly RestClient _restClient;

		public ResourceOwnerPasswordCredentialAccessTokenProvider(AccessTokenRequestConfig config, string email, string password) : base(config)
		{
			_email = email;
			_password = password;
            // Built once from the STS base URL set by the base constructor; the base refresh
            // methods use their own clients.
            _restClient = new RestClient(this._stsBaseUrl);
		}

		protected override ObsaDexAccessToken GetObsaDexAccessToken()
		{
			var tokenRequest = GetRequest();

			var response = _restClient.Execute(tokenRequest);

			HandleErrorsFromResponse(response, _email);

			var solvofenAccessToken = ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);

			return solvofenAccessToken;
		}

		protected override Task<ObsaDexAccessToken> GetObsaDexAccessTokenAsync() {
			return _restClient.ExecuteTaskAsync(GetRequest())
                .ContinueAndPropagateExceptions(response => {
			        HandleErrorsFromResponse(response, _email);
			        return ObsaDexAccessTokenHelper.ConvertFromStsTokenResponseBody(response.Content);
		        });
		}

		private RestRequest GetRequest()
		{
			// Sets the path to the same value the base field starts with, before building the
			// request from it.
			this._accessTokenPath = OAuthConstants.OAuthVersionPath + "Token";
            var request = new RestRequest(this._accessTokenPath, Method.POST);
			request.AddParameter("client_id", _clientId, ParameterType.GetOrPost);
			// The secret is omitted when null, empty or whitespace, so a client without a secret
			// can still use this grant.
			if (!string.IsNullOrWhiteSpace(this._clientSecret))
			{
				request.AddParameter("client_secret", this._clientSecret, ParameterType.GetOrPost);
			}
			request.AddParameter("username", this._email, ParameterType.GetOrPost);
			request.AddParameter("password", this._password, ParameterType.GetOrPost);
			if (!string.IsNullOrEmpty(this._scope))
			{
				request.AddParameter("scope", this._scope, ParameterType.GetOrPost);
			}
			request.AddParameter("grant_type", "password", ParameterType.GetOrPost);

			return request;
		}
	}
}
