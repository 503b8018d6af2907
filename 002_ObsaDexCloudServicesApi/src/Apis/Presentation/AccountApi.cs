/*
 * Requests account registration tokens from the service. Each public overload builds an optional
 * anonymous body and hands it to PostRegistrationToken. That method posts to the account
 * RegistrationToken resource as JSON, runs HandleErrors on the typed response and returns the
 * deserialized RegistrationToken. Validity is sent as total hours and the use count as text, both
 * formatted with the invariant culture, and the no-argument overload sends no body.
 */
using RestSharp;
using System;
using System.Globalization;
using System.Net;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Apis.Presentation
{
    public class AccountApi : BaseApi, IAccountApi
    {
        public AccountApi(IOauth2AccessTokenProvider accessTokenProvider, ApiConfig config)
            : base(accessTokenProvider, config, "api/v1", needsAuth: true)
        {
        }

        public RegistrationToken GetRegistrationToken()
        {
            return PostRegistrationToken();
        }

        public RegistrationToken GetRegistrationToken(TimeSpan validFor)
        {
            // TotalHours keeps fractions and the invariant culture keeps the dot separator, so 90
            // minutes is sent as "1.5" whatever the machine's locale.
            return PostRegistrationToken(new { ValidFor = validFor.TotalHours.ToString(CultureInfo.InvariantCulture) });
        }

        public RegistrationToken GetRegistrationToken(uint maxUses)
        {
            return PostRegistrationToken(new { MaxUses = maxUses.ToString(CultureInfo.InvariantCulture) });
        }

        public RegistrationToken GetRegistrationToken(TimeSpan validFor, uint maxUses)
        {
            return PostRegistrationToken(new
            {
                ValidFor = validFor.TotalHours.ToString(CultureInfo.InvariantCulture),
                MaxUses = maxUses.ToString(CultureInfo.InvariantCulture),
            });
        }

        private RegistrationToken PostRegistrationToken(object requestBody = null)
        {
            IRestRequest request = CreateRequest("account/RegistrationToken", Method.POST);
            request.RequestFormat = DataFormat.Json;

            // With no overload arguments nothing is added, so the request goes out without a JSON
            // body.
            if (requestBody != null)
            {
                request.AddBody(requestBody);
            }

            IRestResponse<RegistrationToken> response = RestClient.Execute<RegistrationToken>(request);
            // Must run before Data is read, because a failed call still yields a response object
            // whose Data may be unset.
            HandleErrors(response);
            return response.Data;
        }

        /// <summary>
        /// Transport or deserialization failures throw first; any status other than 200 throws
        /// after them.
        /// </summary>
        private static void HandleErrors(IRestResponse<RegistrationToken> response)
        {
            if (response.ErrorException != null)
            {
                throw new PresentApiException(string.Format("registration token request failed: {0}", response.ErrorException.Message), response.ErrorException);
            }

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new PresentApiException(string.Format("registration token request failed with status code: {0}", response.StatusCode));
            }
        }
    }
}
