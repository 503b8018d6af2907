/*
 * Puts the presentation and storage services behind a sign-in session. A SignIn overload stores an
 * OAuth2 access token provider in _accessTokenProvider and fetches the user's profile, and later
 * calls hand that provider to API objects built by ApiFactory or StorageClientFactory.
 * CreatePresentation and GetPresentation return a PresentationUpload that bundles the share with
 * media, storage and share APIs, while DeletePresentation only calls the share API. The create,
 * get and delete methods refuse to run before a provider is set, and service errors are rewrapped
 * into this namespace's exception types with the inner exception kept.
 */
using System;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Presentation.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models;
using ObsaDex.CloudServices.Api.OAuth;

namespace ObsaDex.CloudServices.Api.Clients.Presentation
{
    public class PresentationClient : IPresentationClient
    {
        #region Properties

        /// <summary>
        /// Supplies the service URLs, client id, secret, STS URL and redirect URI; the factories
        /// read it lazily and every sign-in reads it again.
        /// </summary>
        private readonly PresentationConfig _config;

        /// <summary>
        /// Null until a SignIn overload runs, and VerifySignedIn treats null as signed out; each
        /// SignIn replaces it, so the latest sign-in wins.
        /// </summary>
        private IOauth2AccessTokenProvider _accessTokenProvider;

        private IPresentApiFactory _apiFactory;
        /// <summary>
        /// Built on first read from _config.BasePresentUrl unless a factory was injected first; the
        /// setter rejects null and throws InvalidOperationException once any factory exists,
        /// including one created by an earlier read.
        /// </summary>
        public IPresentApiFactory ApiFactory
        {
            get { return _apiFactory ?? (_apiFactory = new PresentApiFactory(GetApiConfig())); }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (_apiFactory != null) throw new InvalidOperationException();

                _apiFactory = value;
            }
        }

        private ApiConfig GetApiConfig()
        {
            return new ApiConfig(_config.BasePresentUrl);
        }

        private IStorageClientFactory _storageClientFactory;

        /// <summary>
        /// Same lazy-or-inject-once rule as ApiFactory, defaulting to a factory over
        /// _config.BaseStorageUrl.
        /// </summary>
        public IStorageClientFactory StorageClientFactory
        {
            get
            {
                return _storageClientFactory ??
                       (_storageClientFactory = new StorageClientFactory(_config.BaseStorageUrl));
            }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                if (_storageClientFactory != null) throw new InvalidOperationException();

                _storageClientFactory = value;
            }
        }

        #endregion

        public PresentationClient(PresentationConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// The provider is replaced before the profile request, so it stays set even if GetProfile
        /// throws for bad credentials.
        /// </summary>
        public PresentProfile SignIn(string email, string password)
        {
            SetAccessTokenProvider(email, password);
            return GetProfile();
        }

        public PresentProfile SignIn(string obsaDexId)
        {
            SetAccessTokenProvider(obsaDexId);
            return GetProfile();
        }

        /// <summary>
        /// Passing null leaves the client signed out, and GetProfile then throws
        /// PresentationClientException with "not signed in".
        /// </summary>
        public PresentProfile SignIn(IOauth2AccessTokenProvider accessTokenProvider)
        {
            SetAccessTokenProvider(accessTokenProvider);
            return GetProfile();
        }

        /// <summary>
        /// Each overload builds a fresh account API from ApiFactory with the current provider and
        /// passes its arguments through unchanged.
        /// </summary>
        public RegistrationToken GetRegistrationToken()
        {
            return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationToken();
        }

        public RegistrationToken GetRegistrationToken(TimeSpan validFor)
        {
            return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationToken(validFor);
        }

        public RegistrationToken GetRegistrationToken(uint maxUses)
        {
            return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationToken(maxUses);
        }

        public RegistrationToken GetRegistrationToken(TimeSpan validFor, uint maxUses)
        {
            return ApiFactory.CreateAccountApi(_accessTokenProvider).GetRegistrationToken(validFor, maxUses);
        }

        /// <summary>
        /// Validation runs before the try, so a missing sign-in or a blank title surfaces as
        /// PresentationClientException or ArgumentException and is not wrapped; a title of "   "
        /// fails IsNullOrWhiteSpace and throws.
        /// </summary>
        public PresentationUpload CreatePresentation(string videoTitle, string privacy)
        {
            VerifySignedIn();

            if (String.IsNullOrWhiteSpace(videoTitle))
            {
                throw new ArgumentException("The video title cannot be empty", "videoTitle");
            }

            try
            {
                var shareApi = ApiFactory.CreateShareApi(_accessTokenProvider);
                var request = new CreateShareRequest {Title = videoTitle};
                // Null or empty privacy leaves Privacy at the request's default value, which is
                // the path CreatePresentationDefaultPrivacy takes.
                if (!String.IsNullOrEmpty(privacy))
                {
                    request.Privacy = privacy;
                }
                ShareResponse share = shareApi.CreateShare(request);

                // The upload gets its own share API instance, separate from the one that created
                // the share, plus a storage client built with the same provider.
                return new PresentationUpload(share, ApiFactory.CreateMediaApi(_accessTokenProvider),
                    StorageClientFactory.Create(_accessTokenProvider), ApiFactory.CreateShareApi(_accessTokenProvider));
            }
            catch (CreateShareException ex)
            {
                // Share API failures and any other exception from the try, factory errors
                // included, both become CreatePresentationFailedException; only the message prefix
                // differs.
                throw new CreatePresentationFailedException(
                    string.Format("Share API call failed. Inner Exception Message: {0}", ex.Message), ex);
            }
            catch (Exception ex)
            {
                throw new CreatePresentationFailedException(
                    string.Format("Share API call request failed with unexpected exception. Inner Exception Message: {0}", ex.Message), ex);
            }
        }

        public PresentationUpload CreatePresentationDefaultPrivacy(string videoTitle)
        {
            return CreatePresentation(videoTitle, null);
        }

        /// <summary>
        /// Same shape as CreatePresentation, but it looks up an existing share by hash and wraps
        /// failures in GetPresentationException.
        /// </summary>
        public PresentationUpload GetPresentation(string hash)
        {
            VerifySignedIn();
            
            if (String.IsNullOrWhiteSpace(hash))
            {
                throw new ArgumentException("The hash cannot be empty", "hash");
            }

            try
            {
                var shareApi = ApiFactory.CreateShareApi(_accessTokenProvider);
                ShareResponse share = shareApi.GetShare(hash);
                
                return new PresentationUpload(share, ApiFactory.CreateMediaApi(_accessTokenProvider),
                    StorageClientFactory.Create(_accessTokenProvider), ApiFactory.CreateShareApi(_accessTokenProvider));
            }
            catch (GetShareException ex)
            {
                throw new GetPresentationException(
                                    string.Format("Share API call failed. Inner Exception Message: {0}", ex.Message), ex);
            }
            catch (Exception ex)
            {
                throw new GetPresentationException(
                    string.Format("Share API call request failed with unexpected exception. Inner Exception Message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// A blank hash is rejected before any API call; any failure inside the try becomes
        /// DeletePresentationException with the original as the inner exception.
        /// </summary>
        public void DeletePresentation(string hash)
        {
            VerifySignedIn();

            if (String.IsNullOrWhiteSpace(hash))
            {
                throw new ArgumentException("The hash cannot be empty", "hash");
            }

            try
            {
                var shareApi = ApiFactory.CreateShareApi(_accessTokenProvider);
                shareApi.DeleteShare(hash);
            }
            catch (DeleteShareException ex)
            {
                throw new DeletePresentationException(
                                    string.Format("Share API call failed. Inner Exception Message: {0}", ex.Message), ex);
            }
            catch (Exception ex)
            {
                throw new DeletePresentationException(
                    string.Format("Share API call request failed with unexpected exception. Inner Exception Message: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Resource-owner password flow: the provider built from the shared request config holds
        /// the email and password.
        /// </summary>
        private void SetAccessTokenProvider(string email, string password)
        {
            AccessTokenRequestConfig accessTokenReqConfig = GetAccessTokenRequestConfig();
            _accessTokenProvider = new ResourceOwnerPasswordCredentialAccessTokenProvider(accessTokenReqConfig, email,
                password);
        }

        /// <summary>
        /// Client-credential flow keyed by the ObsaDex id instead of a password.
        /// </summary>
        private void SetAccessTokenProvider(string obsaDexId)
        {
            AccessTokenRequestConfig accessTokenReqConfig = GetAccessTokenRequestConfig();
            _accessTokenProvider = new ClientCredentialAccessTokenProvider(accessTokenReqConfig, obsaDexId);
        }

        private void SetAccessTokenProvider(IOauth2AccessTokenProvider accessTokenProvider)
        {
            _accessTokenProvider = accessTokenProvider;
        }

        /// <summary>
        /// The scope is always ApiScopes.SolvofenStorageTrustedScope; PresentationConfig.Scope is
        /// not read here.
        /// </summary>
        private AccessTokenRequestConfig GetAccessTokenRequestConfig()
        {
            string id = _config.ClientId;
            string secret = _config.ClientSecret;
            string authUrl = _config.StsUrl;
            Uri callback = _config.RedirectUri;
            return new AccessTokenRequestConfig(id, secret, authUrl, callback, ApiScopes.SolvofenStorageTrustedScope);
        }

        /// <summary>
        /// Invalid credentials, an unavailable service and an unauthorized user each map to a
        /// dedicated subtype, and any other PresentApiException becomes a plain
        /// PresentationClientException. Exceptions of other types, and any thrown by CreateUserApi
        /// outside the try, pass through unchanged.
        /// </summary>
        private PresentProfile GetProfile()
        {
            VerifySignedIn();
            var userApi = ApiFactory.CreateUserApi(_accessTokenProvider);
            try
            {
                var profile = userApi.GetProfile();
                return profile;
            }
            catch (InvalidCredentialsException ex)
            {
                throw new PresentationUserInvalidCredentials("the user's credentials are invalid", ex);
            }
            catch (ServiceUnavailableException ex)
            {
                throw new PresentationServiceUnavailableException("Presentation service is not available", ex);
            }
            catch (UnauthorizedUserException ex)
            {
                throw new PresentationUserUnauthorizedException(
                    "user is not authorized to access this Presentation service",
                    ex);
            }
            catch (PresentApiException ex)
            {
                throw new PresentationClientException(
                    string.Format("an unexpected error occurred. Inner Exception Message: {0}", ex.Message), ex);
            }
        }

        private void VerifySignedIn()
        {
            if (_accessTokenProvider == null)
            {
                throw new PresentationClientException("not signed in");
            }
        }
    }
}
