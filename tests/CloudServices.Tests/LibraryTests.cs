/*
 * Runs the library client against an in-process cloud server, so each test seeds the server's
 * library state directly and then checks what LibraryApi returns, including its async variants and
 * the exceptions it maps errors to. xUnit builds a new instance per test, so every test gets its
 * own server, signed-in user and client, and Dispose shuts that server down afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using Xunit;

namespace CloudServices.Tests
{
    public class LibraryTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();
        private readonly LibraryApi _library;

        public LibraryTests()
        {
            // The client is bound to the session of the fixture's signed-in user, so only that
            // user's destinations should be visible through it.
            _library = new LibraryApi(_cloud.SignIn(), new ApiConfig(_cloud.Url));
        }

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void ListsTheUsersDestinationsThatAllowTheGivenActions()
        {
            _cloud.Server.Library.AddDestination(_cloud.UserId, "Drive", "share", "list", "publish");
            _cloud.Server.Library.AddDestination(_cloud.UserId, "Tube", "publish", "stream");
            // A destination owned by a second user; the unfiltered listing must leave it out.
            _cloud.Server.Library.AddDestination(_cloud.Server.Sts.AddUser("bob@example.com", "x"), "Other", "publish");

            Assert.Equal(new[] { "Drive", "Tube" }, _library.GetUserDestinations().Select(d => d.Name).OrderBy(n => n));
            // With a filter, a destination must allow every requested action: Tube allows publish
            // but not share, so only Drive is left.
            var sharing = _library.GetUserDestinations(DestinationAction.Share, DestinationAction.Publish).Single();
            Assert.Equal("Drive", sharing.Name);
            // ValidActions keeps the order in which the actions were registered: share, list,
            // publish.
            Assert.Equal(new List<DestinationAction> { DestinationAction.Share, DestinationAction.List, DestinationAction.Publish }, sharing.ValidActions);
        }

        [Fact]
        public void PublishesAStoredFileIntoAFolderAndFollowsItsJob()
        {
            var destination = _cloud.Server.Library.AddDestination(_cloud.UserId, "Drive", "publish", "list");
            var folder = _cloud.Server.Library.AddFolder(destination, "Clips");
            var fileId = _cloud.Store("frames");

            var jobs = _library.PutFileInDestination(new PutFileRequest
            {
                PublishRequests = new List<PublishRequest> { new PublishRequest { ObsaDexFileId = fileId, DestinationId = destination, PublishId = folder, FileName = "demo.mp4" } }
            }).Jobs;

            var job = _library.GetJob(jobs.Single().JobId);
            Assert.Equal("complete", job.Status);
            var listing = _library.ListPublishes(destination, folder);
            var summary = listing.Publishes.Single();
            Assert.Equal(job.PublishId, summary.PublishId);
            // No PublishId is given here, so the file goes to the destination root rather than
            // into the folder.
            var rootJob = _library.PutFileInDestinationAsync(new PutFileRequest
            {
                PublishRequests = new List<PublishRequest> { new PublishRequest { ObsaDexFileId = fileId, DestinationId = destination } }
            }).Result.Jobs.Single();
            // The root now holds the folder created above, listed first, and the file just
            // published.
            Assert.Equal(new[] { PublishType.Folder, PublishType.File }, _library.ListPublishes(destination).Publishes.Select(p => p.PublishType).ToArray());
            // No FileName was sent for the root publish, and the server reports clip.mp4 for it.
            Assert.Equal("clip.mp4", _library.GetPublish(destination, _library.GetJobAsync(rootJob.JobId).Result.PublishId).FileName);
            var detail = _library.GetPublish(destination, summary.PublishId);
            Assert.Equal("demo.mp4", detail.FileName);
            Assert.Equal(PublishType.Folder, _library.GetPublishAsync(destination, folder).Result.PublishType);
            // The download URL serves the exact bytes that were stored.
            Assert.Equal("frames", new WebClient().DownloadString(detail.DownloadUrl));
        }

        [Fact]
        public void PagesThroughPublishes()
        {
            var destination = _cloud.Server.Library.AddDestination(_cloud.UserId, "Drive", "list");
            for (int i = 0; i < 3; i++) _cloud.Server.Library.AddFolder(destination, "F" + i);

            // Three folders with Take of 2 give a full first page, and its NextPageStartIndex is
            // where the second request starts.
            var first = _library.ListPublishes(destination, new LibraryApiPaginationOption { Take = 2 });
            var second = _library.ListPublishes(destination, new LibraryApiPaginationOption { StartIndex = first.NextPageStartIndex, Take = 2 });

            Assert.Equal(new[] { "F0", "F1" }, first.Publishes.Select(p => p.Title));
            Assert.Equal(new[] { "F2" }, second.Publishes.Select(p => p.Title));
            // A null NextPageStartIndex marks the last page.
            Assert.Null(second.NextPageStartIndex);
            Assert.Equal("Drive", _library.ListPublishesAsync(destination).Result.Name);
        }

        [Fact]
        public void RemovesADestinationAndMapsMissingOnes()
        {
            var destination = _cloud.Server.Library.AddDestination(_cloud.UserId, "Drive", "list");

            Assert.True(_library.RemoveDestination(destination));
            Assert.Throws<DestinationDoesNotExistException>(() => _library.ListPublishes(destination));
            // A second removal throws rather than returning false.
            Assert.Throws<DestinationDoesNotExistException>(() => _library.RemoveDestination(destination));
            Assert.Throws<JobDoesNotExistException>(() => _library.GetJob("nope"));
        }

        [Fact]
        public void ALapsedDestinationAsksForItsCredentials()
        {
            var destination = _cloud.Server.Library.AddDestination(_cloud.UserId, "Drive", "list");
            _cloud.Server.Library.ExpireCredentials(destination);

            var ex = Assert.Throws<UpdateAuthCredentialsException>(() => _library.ListPublishes(destination));
            // The exception carries the re-authentication address in its Data under
            // UpdateAuthenticationUriKey, built as the cloud URL plus destinations/{id}/auth.
            Assert.Equal(_cloud.Url + "destinations/" + destination + "/auth", ex.Data[LibraryApi.UpdateAuthenticationUriKey].ToString());
        }
    }
}
