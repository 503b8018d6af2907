/*
 * Wraps the cloud SDK's library, sign-in token and storage clients behind one object, and the
 * constructor wires all three to a single access-token provider. Most synchronous methods run
 * their SDK call through Call, which turns the service's does-not-exist errors into null or false,
 * lets credential-renewal errors through unchanged and wraps any other failure. Each Async method
 * runs its synchronous twin on the thread pool. Storage upload events are raised again with this
 * client as sender. Uploading a file yields the stored-file record that PutFileInDestination
 * needs, and the job response it returns is what GetJobUpdate polls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.OAuth;
using SharedLibrary.Product.Services.Configuration;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.Services.NativeInterop;
using SharedLibrary.Product.UI.Exceptions;
using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.Services.Clients
{
    /// <summary>
    /// The library client over the cloud SDK, and the services provider that the windows take. A
    /// destination, publish or job that does not exist gives null (false for a removal). A
    /// destination whose credentials must be renewed throws UpdateAuthCredentialsException, which
    /// the windows answer with a sign-in page; every other failure throws
    /// ServicesProviderException.
    /// </summary>
    public class LibraryClient : ILibraryClient, IServicesProvider
    {
        /// <summary>
        /// Kept only so GetApiBaseUrl can return the API address; the constructor reads the other
        /// settings once, from its parameter.
        /// </summary>
        private readonly IServerConfiguration _serverConfiguration;
        private readonly ILibraryApi _libraryApi;
        private readonly IStorageClient _storageClient;
        private readonly ISignInTokenApi _signInTokenApi;

        public event EventHandler<UploadProgressEventArgs> OnStorageUploadProgressChanged;
        public event EventHandler<UploadCompletedEventArgs> OnStorageUploadCompleted;

        /// <summary>
        /// Requests are signed with the user's token when one is given (and it is refreshed once
        /// expired); without one, the configuration's user name and password are traded for a
        /// token.
        /// </summary>
        public LibraryClient(IServerConfiguration serverConfiguration, IToken token)
        {
            _serverConfiguration = serverConfiguration;

            // Client id, secret, sign-in address, redirect address and scope are shared by both
            // token providers below.
            var tokenRequestConfig = new AccessTokenRequestConfig(serverConfiguration.ClientId, serverConfiguration.ClientSecret,
                serverConfiguration.StsBaseUrl, new Uri(serverConfiguration.RedirectUrl), serverConfiguration.Scope);
            // One provider is shared by the library API, the sign-in token API and the storage
            // client, so all three sign requests with the same token. A null token selects the
            // password grant, which uses the configuration's user name and password.
            var accessTokenProvider = new ThreadSafeAccessTokenProvider(token != null
                ? (IOauth2AccessTokenProvider)new ExistingTokenPairAccessTokenProvider(tokenRequestConfig, token.ToObsaDexAccessToken())
                : new ResourceOwnerPasswordCredentialAccessTokenProvider(tokenRequestConfig, serverConfiguration.Username, serverConfiguration.Password));

            _libraryApi = new LibraryApi(accessTokenProvider, new ApiConfig(serverConfiguration.ApiBaseUrl));
            _signInTokenApi = new SignInTokenApi(accessTokenProvider, serverConfiguration.StsBaseUrl);
            _storageClient = new StorageClientFactory(serverConfiguration.StorageBaseUrl).Create(accessTokenProvider);
            // The handler is copied to a local before the null check, so an unsubscription between
            // the check and the call cannot leave it null. The sender passed on is this client,
            // not the storage client.
            _storageClient.UploadProgressChanged += (sender, eventArgs) =>
            {
                var handler = OnStorageUploadProgressChanged;
                if (handler != null) handler(this, eventArgs);
            };
            _storageClient.UploadCompleted += (sender, eventArgs) =>
            {
                var handler = OnStorageUploadCompleted;
                if (handler != null) handler(this, eventArgs);
            };
        }

        public string GetApiBaseUrl()
        {
            return _serverConfiguration.ApiBaseUrl;
        }

        public string GetSignInToken()
        {
            // Goes through Call, so a credential-renewal error reaches the caller as it is and any
            // other failure becomes ServicesProviderException.
            return Call(() => _signInTokenApi.GetSignInToken().Token);
        }

        /// <summary>
        /// Asks the library for the user's destinations; any failure means the server can't be
        /// reached or won't accept the user.
        /// </summary>
        public bool PingServer()
        {
            // This call does not go through Call, so every exception, including a
            // credential-renewal one, gives false instead of propagating.
            try
            {
                _libraryApi.GetUserDestinations();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public List<ICloudPlace> GetCloudPlaces(params DestinationAction[] requiredSupportedActions)
        {
            // Ids come from each destination's position in the returned list. For example, three
            // destinations become places 0, 1 and 2 in the order the service gave them, and each
            // keeps its own destination id.
            return GetUserDestinations(requiredSupportedActions)
                .Select((destination, index) => (ICloudPlace)new CloudPlace((uint)index, destination.DestinationId)
                {
                    Name = destination.Name,
                    Description = destination.Description,
                    AccountName = destination.AccountName,
                    LogoLocation = destination.Logo
                }).ToList();
        }

        /// <summary>
        /// NotSet (Unknown) asks for nothing, so it is left out of the filter sent to the service.
        /// </summary>
        public List<Destination> GetUserDestinations(params DestinationAction[] requiredSupportedActions)
        {
            // For example, (NotSet, X) sends only X, and NotSet on its own sends an empty filter.
            var actions = requiredSupportedActions.Where(action => action != DestinationAction.NotSet).ToArray();
            return Call(() => _libraryApi.GetUserDestinations(actions));
        }

        public Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions)
        {
            // Exceptions from the synchronous call, ServicesProviderException included, surface
            // through the returned task rather than being thrown here.
            return Task.Run(() => GetUserDestinations(requiredSupportedActions));
        }

        public Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName)
        {
            return UploadFileToStorageAsync(fileToExport, desiredFileName, false);
        }

        public Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName, bool deleteLocalFileOnComplete)
        {
            return UploadFileToStorageAsync(fileToExport, desiredFileName, deleteLocalFileOnComplete, CancellationToken.None);
        }

        /// <summary>
        /// The file is stored under desiredFileName; the local file is deleted only after a
        /// successful upload.
        /// </summary>
        public Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName, bool deleteLocalFileOnComplete, CancellationToken cancellationToken)
        {
            // The file is opened before the upload starts, so a missing or locked file throws
            // here, synchronously, and not through the task.
            var stream = File.OpenRead(fileToExport);
            // The continuation returns the upload task itself and Unwrap flattens it. The caller
            // therefore sees the upload's own result, fault or cancellation, but only after the
            // stream is closed. Upload errors do not pass through Call and are not wrapped.
            return _storageClient.UploadAsync(stream, desiredFileName, cancellationToken).ContinueWith(upload =>
            {
                // Disposed whatever the upload's outcome, so the file handle is released before
                // the delete below.
                stream.Dispose();
                if (deleteLocalFileOnComplete && upload.Status == TaskStatus.RanToCompletion)
                {
                    File.Delete(fileToExport);
                }
                return upload;
            }).Unwrap();
        }

        public CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, string destinationId)
        {
            return PutFileInDestination(solvofenFile, destinationId, null);
        }

        public CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination)
        {
            return PutFileInDestination(solvofenFile, destination.DestinationId, null);
        }

        /// <summary>
        /// A null or empty publish id puts the file at the destination's root.
        /// </summary>
        public CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, string destinationId, string publishId)
        {
            // Each call sends a single publish request. An empty publish id is sent as null, the
            // same as a missing one.
            var request = new PutFileRequest
            {
                PublishRequests = new List<PublishRequest>
                {
                    new PublishRequest { ObsaDexFileId = solvofenFile.Id, DestinationId = destinationId, PublishId = string.IsNullOrEmpty(publishId) ? null : publishId }
                }
            };
            // Single throws unless the response holds exactly one job, and Call turns that into
            // ServicesProviderException.
            return Call(() => _libraryApi.PutFileInDestination(request).Jobs.Single());
        }

        public CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination, PublishSummary targetFolder)
        {
            // A null target folder sends a null publish id, which puts the file at the
            // destination's root.
            return PutFileInDestination(solvofenFile, destination.DestinationId, targetFolder == null ? null : targetFolder.PublishId);
        }

        public PublishListing ListPublishes(Destination destination)
        {
            return Call(() => _libraryApi.ListPublishes(destination.DestinationId));
        }

        public PublishListing ListNestedPublishes(Destination destination, PublishSummary publish)
        {
            // This is the same listing call as ListPublishes with the parent publish's id added.
            return Call(() => _libraryApi.ListPublishes(destination.DestinationId, publish.PublishId));
        }

        public Task<PublishListing> ListPublishesAsync(Destination destination)
        {
            return Task.Run(() => ListPublishes(destination));
        }

        public Task<PublishListing> ListNestedPublishesAsync(Destination destination, PublishSummary publish)
        {
            return Task.Run(() => ListNestedPublishes(destination, publish));
        }

        public PublishDetail GetPublishDetail(string destinationId, string publishId)
        {
            return Call(() => _libraryApi.GetPublish(destinationId, publishId));
        }

        public PublishDetail GetPublishDetail(Destination destination, PublishSummary publish)
        {
            return GetPublishDetail(destination.DestinationId, publish.PublishId);
        }

        public Task<PublishDetail> GetPublishDetailAsync(string destinationId, string publishId)
        {
            return Task.Run(() => GetPublishDetail(destinationId, publishId));
        }

        public Task<PublishDetail> GetPublishDetailAsync(Destination destination, PublishSummary publish)
        {
            return Task.Run(() => GetPublishDetail(destination, publish));
        }

        /// <summary>
        /// Null when no job was made (createJobResponse is null) or the job is unknown.
        /// </summary>
        public Job GetJobUpdate(CreateJobResponse createJobResponse)
        {
            // The null check runs before Call, so no request is sent for it. A job id the service
            // does not know gives null through Call.
            return createJobResponse == null ? null : Call(() => _libraryApi.GetJob(createJobResponse.JobId));
        }

        public Task<Job> GetJobUpdateAsync(CreateJobResponse createJobResponse)
        {
            return Task.Run(() => GetJobUpdate(createJobResponse));
        }

        public bool RemoveDestination(Destination destination)
        {
            // An unknown destination gives false, because Call maps its does-not-exist error to
            // default(bool).
            return Call(() => _libraryApi.RemoveDestination(destination.DestinationId));
        }

        public Task<bool> RemoveDestinationAsync(Destination destination)
        {
            return Task.Run(() => RemoveDestination(destination));
        }

        /// <summary>
        /// The order of the catches matters. The credential-renewal error must be rethrown before
        /// the general catch, or it would be wrapped and the windows could not answer it with a
        /// sign-in page. The three does-not-exist errors give default(T), which is null for the
        /// model types and false for bool.
        /// </summary>
        private static T Call<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (UpdateAuthCredentialsException)
            {
                throw;
            }
            catch (DestinationDoesNotExistException)
            {
                return default(T);
            }
            catch (PublishDoesNotExistException)
            {
                return default(T);
            }
            catch (JobDoesNotExistException)
            {
                return default(T);
            }
            catch (Exception exception)
            {
                // The message is copied, and the original exception is kept as the inner
                // exception.
                throw new ServicesProviderException(exception.Message, exception);
            }
        }
    }
}
