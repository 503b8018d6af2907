using System;
using Newtonsoft.Json.Linq;

namespace ObsaDex.CloudServices.Api.OAuth
{
    /// <summary>
    /// Reads the token service's JSON reply into an access token.
    /// </summary>
    internal static class ObsaDexAccessTokenHelper
    {
        /// <summary>
        /// CreationTime is the local time of parsing, as IsExpired reads it.
        /// </summary>
        public static ObsaDexAccessToken ConvertFromStsTokenResponseBody(string body)
        {
            var json = JObject.Parse(body);
            return new ObsaDexAccessToken
                {
                    CreationTime = DateTime.Now,
                    AccessToken = (string)json["access_token"],
                    TokenType = (string)json["token_type"],
                    ExpiresIn = (int?)json["expires_in"] ?? 0,
                    RefreshToken = (string)json["refresh_token"],
                    Scope = (string)json["scope"],
                    ObsadexId = (string)json["obsadex_id"],
                    EmailAddress = (string)json["email_address"],
                    DisplayName = (string)json["display_name"],
                    IsActivated = (string)json["is_activated"]
                };
        }
    }
}
