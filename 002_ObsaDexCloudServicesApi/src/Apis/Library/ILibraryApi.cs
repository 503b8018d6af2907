/*
 * Declares the library service's calls, each in a blocking form and a Task form: the user's
 * destinations, optionally narrowed by required actions; paged listings of a destination's or
 * folder's publishes; one publish's details; putting stored files in destinations; the jobs that
 * follow; and removing a destination.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace ObsaDex.CloudServices.Api.Apis.Library
{
    /// <summary>
    /// The library service: the user's destinations, their publishes, publishing stored files and
    /// following the jobs that does.
    /// </summary>
    public interface ILibraryApi
    {
        uint AssetScaleFactor { get; set; }

        List<Destination> GetUserDestinations();

        List<Destination> GetUserDestinations(params DestinationAction[] requiredSupportedActions);

        Task<List<Destination>> GetUserDestinationsAsync();

        Task<List<Destination>> GetUserDestinationsAsync(params DestinationAction[] requiredSupportedActions);

        /// <summary>
        /// The response holds one job per PublishRequest, in order, and each JobId can be given to
        /// GetJob or GetJobAsync to follow the job until its Status reports complete or failed.
        /// </summary>
        PutFileResponse PutFileInDestination(PutFileRequest request);

        Task<PutFileResponse> PutFileInDestinationAsync(PutFileRequest request);

        PublishListing ListPublishes(string destinationId);

        /// <summary>
        /// A pagination option with unset values leaves the page choice to the service.
        /// </summary>
        PublishListing ListPublishes(string destinationId, LibraryApiPaginationOption pagination);

        PublishListing ListPublishes(string destinationId, string folder);

        PublishListing ListPublishes(string destinationId, string folder, LibraryApiPaginationOption pagination);

        Task<PublishListing> ListPublishesAsync(string destinationId);

        Task<PublishListing> ListPublishesAsync(string destinationId, LibraryApiPaginationOption pagination);

        Task<PublishListing> ListPublishesAsync(string destinationId, string folder);

        Task<PublishListing> ListPublishesAsync(string destinationId, string folder, LibraryApiPaginationOption pagination);

        PublishDetail GetPublish(string destinationId, string publishId);

        Task<PublishDetail> GetPublishAsync(string destinationId, string publishId);

        Job GetJob(string jobId);

        Task<Job> GetJobAsync(string jobId);

        bool RemoveDestination(string destinationId);

        Task<bool> RemoveDestinationAsync(string destinationId);
    }
}
