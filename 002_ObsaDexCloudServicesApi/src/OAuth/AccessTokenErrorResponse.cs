/*
 * Reads an OAuth error body into raw strings and maps the known ones to enums.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.OAuth
{
    public class AccessTokenErrorResponse
    {
        [JsonProperty(PropertyName = "error")]
        public string ErrorRaw { get; set; }

        [JsonProperty(PropertyName = "error_detail")]
        public string ErrorDetailRaw { get; set; }

        /// <summary>
        /// These are not filled by the JSON reader's own mapping logic here; Parse sets them from
        /// ErrorRaw and ErrorDetailRaw.
        /// </summary>
        public AccessTokenError Error { get; set; }
        public AccessTokenErrorDetail ErrorDetail { get; set; }

        /// <summary>
        /// Deserializes the content and then translates each raw string with a switch. A missing or
        /// unrecognized value, such as "unauthorized_client", matches no case and leaves the enum
        /// at its default value. HandleErrorsFromResponse depends on that default when it reads a
        /// successful token body.
        /// </summary>
        public static AccessTokenErrorResponse Parse(string content) {
            var errorResponse = JsonConvert.DeserializeObject<AccessTokenErrorResponse>(content);
            switch (errorResponse.ErrorRaw) {
                case "invalid_request":
                    errorResponse.Error = AccessTokenError.InvalidRequest;
                    break;
                case "invalid_client":
                    errorResponse.Error = AccessTokenError.InvalidClient;
                    break;
                case "invalid_grant":
                    errorResponse.Error = AccessTokenError.InvalidGrant;
                    break;
            }
            switch (errorResponse.ErrorDetailRaw) {
                case "invalid_scope":
                    errorResponse.ErrorDetail = AccessTokenErrorDetail.InvalidScope;
                    break;
                case "invalid_user_credentials":
                    errorResponse.ErrorDetail = AccessTokenErrorDetail.InvalidCredentials;
                    break;
            }
            return errorResponse;
        }
    }
}
