/*
 * Declares the contract for working with the Library cloud service. It covers the API base URL and
 * sign-in token, a server ping, cloud places and user destinations, uploading a local file to
 * storage, placing the resulting ObsaDexFile in a destination, browsing publishes and polling a
 * job. The signatures chain as follows: the ObsaDexFile returned by an upload feeds
 * PutFileInDestination, and its CreateJobResponse feeds GetJobUpdate. Two events carry upload
 * progress and completion arguments. Most queries come in paired synchronous and Task-returning
 * forms.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using System.Threading;
using SharedLibrary.Product.Services.NativeInterop;

namespace SharedLibrary.Product.Services.Clients
{
    /// <summary>
    /// This interface provides the basic minimum operations to communicate with the Library cloud service.
    /// There are additional methods provided in the Library service for other scenarios.
    /// </summary>
    public interface ILibraryClient
    {
        event System.EventHandler<UploadProgressEventArgs> OnStorageUploadProgressChanged;
        event System.EventHandler<UploadCompletedEventArgs> OnStorageUploadCompleted;

        string GetApiBaseUrl();
        string GetSignInToken();
        bool PingServer();

        /// <summary>
        /// The params array lets callers pass zero or more DestinationAction values as a filter.
        /// Passing none gives an empty array, not null.
        /// </summary>
        List<ICloudPlace> GetCloudPlaces(params DestinationAction[] requiredSupportedActions);
        List<Destination> GetUserDestinations(params DestinationAction[] requiredSupportedActions);
        Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions);

        /// <summary>
        /// Each further overload adds one parameter in order: first a flag to delete the local file
        /// on completion, then a CancellationToken.
        /// </summary>
        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName);
        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName, bool deleteLocalFileOnComplete);
        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName, bool deleteLocalFileOnComplete, CancellationToken cancellationToken);

        /// <summary>
        /// The CreateJobResponse returned here is the value that GetJobUpdate and GetJobUpdateAsync
        /// take.
        /// </summary>
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, string destinationId);
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination);
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, string destinationId, string publishId);
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination, PublishSummary targetFolder);

        PublishListing ListPublishes(Destination destination);
        /// <summary>
        /// Takes the PublishSummary of a publish to list what is nested under it within the
        /// destination.
        /// </summary>
        PublishListing ListNestedPublishes(Destination destination, PublishSummary publish);
        Task<PublishListing> ListPublishesAsync(Destination destination);
        Task<PublishListing> ListNestedPublishesAsync(Destination destination, PublishSummary publish);

        /// <summary>
        /// Each overload accepts either raw id strings or the Destination and PublishSummary
        /// objects.
        /// </summary>
        PublishDetail GetPublishDetail(string destinationId, string publishId);
        PublishDetail GetPublishDetail(Destination destination, PublishSummary publish);
        Task<PublishDetail> GetPublishDetailAsync(string destinationId, string publishId);
        Task<PublishDetail> GetPublishDetailAsync(Destination destination, PublishSummary publish);

        Job GetJobUpdate(CreateJobResponse createJobResponse);
        Task<Job> GetJobUpdateAsync(CreateJobResponse createJobResponse);

        /// <summary>
        /// A bool return tells whether removal succeeded. The async form returns the same result as
        /// a Task.
        /// </summary>
        bool RemoveDestination(Destination destination);
        Task<bool> RemoveDestinationAsync(Destination destination);
    }
}
