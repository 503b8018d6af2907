/*
 * Fetches a user profile: GetProfile requests the User/Profile resource and returns the
 * deserialized PresentProfile once HandleErrorResponse has passed the response.
 */
using RestSharp;
using System.Net;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class UserApi : BaseApi, IUserApi
    {
        public UserApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "api/v1", needsAuth: true)
        {
        }

        public PresentProfile GetProfile()
        {
            var request = new RestRequest("/User/Profile");

            var response = RestClient.Execute<PresentProfile>(request);
            HandleErrorResponse(response);

            return response.Data;
        }

        /// <summary>
        /// The checks run from broadest to narrowest: transport failure, then 401, then any other
        /// non-200 status, and only then ErrorException. As a result, a 200 whose body failed to
        /// deserialize still throws, with that error as the inner exception.
        /// </summary>
        private static void HandleErrorResponse(IRestResponse response)
        {
            if (response.ResponseStatus != ResponseStatus.Completed)
            {
                // Thrown before any status code is read, since a failed transport has no
                // meaningful status.
                throw new ServiceUnavailableException("request failed from network transport error");
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedUserException("user is not authorized");
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new PresentApiException(string.Format("request failed with status code: {0}", response.StatusCode));
            }

            if (response.ErrorException != null)
            {
                throw new PresentApiException("request failed with exception: (see inner exception)", response.ErrorException);
            }
        }
    }
}
