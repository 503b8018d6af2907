using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.Interfaces
{
    /// <summary>
    /// Gateway to cloud storage; most queries return null when the user has not signed in.
    /// </summary>
    public interface IServicesProvider
    {
        event EventHandler<UploadProgressEventArgs> OnStorageUploadProgressChanged;
        event EventHandler<UploadCompletedEventArgs> OnStorageUploadCompleted;

        /// <returns>Null if user has not signed in</returns>
        string GetApiBaseUrl();

        /// <returns>Null if user has not signed in</returns>
        string GetSignInToken();

        /// <returns>True if the cloud server is authorized, otherwise false.</returns>
        bool PingServer();

        /// <returns>Null is there are no Destination connections or user is not signed in</returns>
        List<Destination> GetUserDestinations(params DestinationAction[] requiredSupportedActions);

        /// <summary>
        /// The overloads differ in whether the local file is deleted after upload and whether the
        /// upload can be cancelled.
        /// </summary>
        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName);

        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName,
            bool deleteLocalFileOnComplete);

        /// <summary>
        /// Upload the file using the default Asynchronous SOLVOFEN Storage upload API
        /// </summary>
        /// <returns>A task that when complete indicates the file is ready to be 'published' so it appears in a target destination</returns>
        Task<ObsaDexFile> UploadFileToStorageAsync(string fileToExport, string desiredFileName,
            bool deleteLocalFileOnComplete, CancellationToken cancellationToken);

        /// <returns>Null if the file cannot be placed in the Destination</returns>
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination);

        /// <returns>Null if the file cannot be placed in the Destination</returns>
        CreateJobResponse PutFileInDestination(ObsaDexFile solvofenFile, Destination destination, PublishSummary targetFolder);

        /// <returns>Null if the supplied destination container does not exist or user is not signed in</returns>
        PublishListing ListPublishes(Destination destination);

        /// <returns>Null if the supplied publish summary container does not exist or user is not signed in</returns>
        PublishListing ListNestedPublishes(Destination destination, PublishSummary publish);

        /// <returns>Null if the supplied publish does not exist or user is not signed in</returns>
        PublishDetail GetPublishDetail(Destination destination, PublishSummary publish);

        /// <summary>
        /// Takes the response from PutFileInDestination, which may be null when placement failed.
        /// </summary>
        Job GetJobUpdate(CreateJobResponse createJobResponse);

        /// <summary>
        /// Remove the the supplied destination
        /// </summary>
        /// <param name="destination">Destination to be removed</param>
        /// <returns>Returns true if item is successfully removed; otherwise, false. This method also returns false 
        /// if the destination was not found in the destination list.</returns>
        bool RemoveDestination(Destination destination);
    }
}
