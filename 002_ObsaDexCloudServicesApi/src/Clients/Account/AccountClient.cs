using System;
using System.Collections.Generic;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;
using ObsaDex.CloudServices.Sdk.Common;

namespace ObsaDex.CloudServices.Api.Clients.Account
{
    /// <summary>
    /// Looks up a user's account details by reading their default profile through the profile API,
    /// which is created on first use unless a replacement was set before then.
    /// </summary>
    public class AccountClient : IAccountClient
    {
        private readonly IOauth2AccessTokenProvider _accessTokenProvider;
        private readonly string _accountUrl;

        /// <summary>
        /// The profile API. This is an extension point for testing. Don't set it in your code unless you are setting
        /// a custom version of the profile API (implementing <see cref="IProfileApi"/>).
        /// </summary>
        public IProfileApi ProfileApi
        {
            get
            {
                // The first read creates the default profile API from the token provider and
                // account URL; after that a setter call always throws.
                return _profileApi ?? (_profileApi = new ProfileApi(_accessTokenProvider, _accountUrl));
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // A replacement can be set only once and only before the getter has run, so every
                // call on this instance uses the same API object.
                if (_profileApi != null)
                {
                    throw new InvalidOperationException("Cannot set the ProfileApi for this instance after it has already been set");
                }
                _profileApi = value;
            }
        }

        private IProfileApi _profileApi;

        public AccountClient(IOauth2AccessTokenProvider tokenProvider, string accountUrl)
        {
            _accessTokenProvider = tokenProvider;
            _accountUrl = accountUrl;
        }


        /// <summary>
        /// Gets the default profile for a user and extracts user information from it.
        /// </summary>
        /// <exception cref="ProfileApiException">If an underlying exception from the profile API occurrs.</exception>
        /// <exception cref="AccountClientAccessException">If the default profile does not return the correct user information.</exception>
        /// <returns>The user information for the <paramref name="obsaDexId"/>.</returns>
        public ObsaDexUser GetUserForObsaDexId(string obsaDexId)
        {
            UserProfile defaultProfile;
            try
            {
                // Only unauthorized and not-found failures are wrapped in ProfileApiException; any
                // other exception from the profile API propagates unchanged.
                defaultProfile = ProfileApi.GetProfile(obsaDexId, UserProfile.DefaultProfileName);
            }
            catch (UnauthorizedException exception)
            {
                throw new ProfileApiException(
                    string.Format("Failed to get default profile for user {0}",
                                    obsaDexId),
                    exception);
            }
            catch (ProfileNotFoundException exception)
            {
                throw new ProfileApiException(
                    string.Format("Failed to get default profile for user {0}",
                                    obsaDexId),
                    exception);
            }

            return ParseResultAndGetUser(obsaDexId, defaultProfile);
        }

        /// <summary>
        /// Task form of GetUserForObsaDexId: it maps the same two failures to ProfileApiException
        /// and returns the same result on success.
        /// </summary>
        public System.Threading.Tasks.Task<ObsaDexUser> GetUserForObsaDexIdAsync(string obsaDexId)
        {
            var profileTask = ProfileApi.GetProfileAsync(obsaDexId, UserProfile.DefaultProfileName);

            Action<System.Threading.Tasks.Task<UserProfile>, System.Threading.Tasks.TaskCompletionSource<ObsaDexUser>> errorHandling =
                (failedTask, taskCompletionSource) =>
                {
                    // Any other fault in the profile task is left to the continuation helper to
                    // propagate.
                    if (failedTask.Exception.InnerException is UnauthorizedException ||
                        failedTask.Exception.InnerException is ProfileNotFoundException)
                    {
                        var exception = new ProfileApiException(
                                        string.Format("Failed to get default profile for user {0}",
                                                        obsaDexId),
                                        failedTask.Exception.InnerException);

                        // The completion source is faulted before the original aggregate is marked
                        // handled, so the caller sees the wrapped exception rather than the raw
                        // one.
                        taskCompletionSource.SetException(exception);

                        // Marks every inner exception as observed so the original faulted task
                        // does not surface as an unobserved task exception.
                        failedTask.Exception.Handle(ex => true);
                    }
                };

            Func<UserProfile, ObsaDexUser> resultCreation = defaultProfile => ParseResultAndGetUser(obsaDexId, defaultProfile);

            return profileTask.ContinueAndPropagateExceptions<UserProfile, ObsaDexUser>(resultCreation, errorHandling);
        }

        /// <summary>
        /// IsActivated and the e-mail address are required; the display name is optional and falls
        /// back to an empty string.
        /// </summary>
        private static ObsaDexUser ParseResultAndGetUser(string obsaDexId, UserProfile defaultProfile)
        {
            try
            {
                bool isActivated;
                // The activation flag is stored as text and must parse as a boolean ("true" or
                // "false", any case); any other value raises ProfileApiException.
                if (!Boolean.TryParse(defaultProfile.Data[UserProfile.DefaultKeys.IsActivated].AsType<string>(), out isActivated))
                {
                    throw new ProfileApiException(string.Format("Failed to get IsActivated key from user {0}'s profile",
                                     obsaDexId));
                }

                return new ObsaDexUser
                {
                    ObsaDexId = obsaDexId,
                    DisplayName = defaultProfile.Data.ContainsKey(UserProfile.DefaultKeys.DisplayName) ?
                                        defaultProfile.Data[UserProfile.DefaultKeys.DisplayName].AsType<string>() :
                                        string.Empty,
                    EmailAddress = defaultProfile.Data[UserProfile.DefaultKeys.Email].AsType<string>(),
                    IsActivated = isActivated
                };
            }
            catch (KeyNotFoundException exception)
            {
                // This can only happen if you are not authorized to access the private profile keys on the account.
                throw new AccountClientAccessException(
                    string.Format("Account key not found - check that you can access private profile keys for this user {0}",  
                                    obsaDexId),
                    exception);
            }
        }
    }
}
