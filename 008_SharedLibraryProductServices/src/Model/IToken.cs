/*
 * Declares a mutable OAuth-style token record: access and refresh tokens, type, scope, creation
 * time, ExpiresIn lifetime and user identity fields. It also declares a conversion to the cloud
 * API's ObsaDexAccessToken.
 */
using System;

namespace SharedLibrary.Product.Services.Model
{
    public interface IToken
    {
        DateTime CreationTime { get; set; }
        string Scope { get; set; }
        string AccessToken { get; set; }
        string TokenType { get; set; }
        int ExpiresIn { get; set; }
        string RefreshToken { get; set; }
        string ObsadexId { get; set; }
        string EmailAddress { get; set; }
        string DisplayName { get; set; }
        string IsActivated { get; set; }

        ObsaDex.CloudServices.Api.OAuth.ObsaDexAccessToken ToObsaDexAccessToken();
    }
}
