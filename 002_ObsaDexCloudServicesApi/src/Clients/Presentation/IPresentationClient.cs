/*
 * Declares the presentation service calls. Sign-in works by email and password, by id, or through
 * an OAuth 2 token provider, and each form yields a PresentProfile. Registration tokens can then
 * be fetched, and presentations created, read or deleted by hash.
 */
using System;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    /// <summary>
    /// Signs in to the presentation service and creates, reads and deletes presentations.
    /// </summary>
    public interface IPresentationClient
    {
        PresentProfile SignIn(string email, string password);

        PresentProfile SignIn(string obsaDexId);

        PresentProfile SignIn(IOauth2AccessTokenProvider accessTokenProvider);

        RegistrationToken GetRegistrationToken();

        /// <summary>
        /// The registration token overloads differ only in which limits they pass: a lifetime, a
        /// use count, both, or neither.
        /// </summary>
        RegistrationToken GetRegistrationToken(TimeSpan validFor);

        RegistrationToken GetRegistrationToken(uint maxUses);

        RegistrationToken GetRegistrationToken(TimeSpan validFor, uint maxUses);

        PresentationUpload CreatePresentation(string videoTitle, string privacy);

        PresentationUpload CreatePresentationDefaultPrivacy(string videoTitle);

        PresentationUpload GetPresentation(string hash);

        void DeletePresentation(string hash);
    }
}
