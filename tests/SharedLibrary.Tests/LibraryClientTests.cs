/*
 * Runs LibraryClient against the cloud server held by a new Cloud instance for each test. Each
 * test adds destinations, and sometimes folders, for the user directly on the server, then checks
 * the client's listing and filtering by action, token refresh, upload and share jobs, import,
 * removal, lapsed destination credentials and the handling of a failed request. The private Token
 * class passes host tokens in through IToken; elsewhere the signed-in client from Cloud is used.
 * Dispose stops the server.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.OAuth;
using SharedLibrary.Product.Services.Clients;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.UI.Exceptions;
using SharedLibrary.Product.UI.Implementation;
using Xunit;

namespace SharedLibrary.Tests
{
    public class LibraryClientTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        private string AddDestination(string name, params string[] actions)
        {
            // Returns the new destination's id; the action strings are the server's names for what
            // the destination allows.
            return _cloud.Server.Library.AddDestination(_cloud.UserId, name, actions);
        }

        [Fact]
        public void ListsTheUsersPlacesWithTheHostsTokenAndFiltersThemByAction()
        {
            AddDestination("Drive", "share", "list");
            AddDestination("Tube", "publish", "stream");
            var grant = _cloud.Server.Sts.IssueTokens(_cloud.Configuration.ClientId, _cloud.UserId);
            var client = new LibraryClient(_cloud.Configuration, new Token(grant.AccessToken, grant.RefreshToken));

            // Places are numbered from 0, and sorting the strings makes the check independent of
            // the server's order.
            Assert.Equal(new[] { "0 Drive", "1 Tube" }, client.GetCloudPlaces().Select(p => p.PlaceIndex + " " + p.Name).OrderBy(n => n));
            // Of the two destinations, only Drive passes the DestinationShow and Unknown filter.
            Assert.Equal("Drive", client.GetUserDestinations(DestinationAction.DestinationShow, DestinationAction.Unknown).Single().Name);
        }

        [Fact]
        public void AnExpiredHostTokenOfTheProductsClientIsRefreshedAndListsThePlaces()
        {
            AddDestination("Drive", "list");
            // A lifetime of 0 issues an access token that has already expired; the lifetime is
            // then restored so refreshed tokens last an hour.
            _cloud.Server.Sts.TokenLifetimeSeconds = 0;
            var grant = _cloud.Server.Sts.IssueTokens(_cloud.Configuration.ClientId, _cloud.UserId);
            _cloud.Server.Sts.TokenLifetimeSeconds = 3600;
            // Created two hours back with a 3600-second lifetime, the token also looks expired
            // locally, so the listing must succeed through a refresh.
            var token = new Token(grant.AccessToken, grant.RefreshToken) { CreationTime = DateTime.Now.AddHours(-2) };

            Assert.Equal("Drive", new LibraryClient(_cloud.Configuration, token).GetUserDestinations().Single().Name);
        }

        [Fact]
        public async Task SharesAFileIntoAFolderOrTheRootAndFollowsTheJob()
        {
            var destinationId = AddDestination("Drive", "share", "list");
            var folderId = _cloud.Server.Library.AddFolder(destinationId, "Clips");
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "frames");
            var progressReports = 0;
            _cloud.Client.OnStorageUploadProgressChanged += (sender, eventArgs) => progressReports++;

            var storedFile = await _cloud.Client.UploadFileToStorageAsync(path, "demo.mp4", true);
            // The value PutFileInDestination returns is turned by GetJobUpdate into the job's
            // status and download URL.
            var job = _cloud.Client.GetJobUpdate(_cloud.Client.PutFileInDestination(storedFile, destinationId, folderId));
            // An empty folder id puts the same file at the destination's root.
            _cloud.Client.PutFileInDestination(storedFile, destinationId, string.Empty);

            // The upload deleted the local temp file.
            Assert.False(File.Exists(path));
            Assert.True(progressReports > 0);
            Assert.Equal("complete", job.Status);
            Assert.Equal("frames", new WebClient().DownloadString(job.Url));
            var destination = _cloud.Client.GetUserDestinations().Single();
            // A PublishSummary holding only the folder id is enough to list that folder's
            // contents.
            Assert.Equal("demo.mp4", _cloud.Client.ListNestedPublishes(destination, new PublishSummary { PublishId = folderId }).Publishes.Single().FileName);
            // The root lists the folder and the file placed there directly.
            Assert.Equal(new[] { "Clips", "demo.mp4" }, _cloud.Client.ListPublishes(destination).Publishes.Select(p => p.Title));
        }

        [Fact]
        public void ImportsAChosenFileThatTheTempFolderHasRoomFor()
        {
            var destinationId = AddDestination("Drive", "list", "stream");
            _cloud.Client.PutFileInDestination(_cloud.Store("frames", "clip.trec"), destinationId);
            var destination = _cloud.Client.GetUserDestinations(DestinationAction.GetPublish, DestinationAction.GetStoredFiles).Single();

            var detail = _cloud.Client.GetPublishDetail(destination, _cloud.Client.ListPublishes(destination).Publishes.Single());

            Assert.True(DiskSpaceChecker.TempFolderHasSpaceForCopy(detail));
            Assert.Equal("frames", new WebClient().DownloadString(detail.DownloadUrl));
            // An unknown publish id gives null, not an exception.
            Assert.Null(_cloud.Client.GetPublishDetail(destinationId, "missing"));
        }

        [Fact]
        public void RemovesADestinationOnceThenReportsItMissing()
        {
            AddDestination("Drive", "share");
            var destination = _cloud.Client.GetUserDestinations().Single();

            Assert.True(_cloud.Client.RemoveDestination(destination));
            Assert.Empty(_cloud.Client.GetUserDestinations());
            // Once removed, the destination makes a second removal return false.
            Assert.False(_cloud.Client.RemoveDestination(destination));
        }

        [Fact]
        public void ALapsedDestinationAsksForNewCredentialsAtItsSignInPage()
        {
            var destinationId = AddDestination("Drive", "list");
            var destination = _cloud.Client.GetUserDestinations().Single();
            _cloud.Server.Library.ExpireCredentials(destinationId);

            // The lapsed credentials turn the listing call into UpdateAuthCredentialsException.
            var exception = Assert.Throws<UpdateAuthCredentialsException>(() => _cloud.Client.ListPublishes(destination));

            // The exception's Data holds, under UpdateAuthenticationUriKey, the destination's
            // sign-in page at the base URL plus destinations, the id and auth.
            Assert.Equal(_cloud.Server.BaseUrl + "destinations/" + destinationId + "/auth", ((Uri)exception.Data[LibraryApi.UpdateAuthenticationUriKey]).AbsoluteUri);
            // The client's sign-in token must be one the server has issued.
            Assert.NotNull(_cloud.Server.Sts.FindSignInToken(_cloud.Client.GetSignInToken()));
        }

        [Fact]
        public void AFailingServiceFailsThePingAndRaisesAServicesProviderException()
        {
            AddDestination("Drive", "list");
            var destination = _cloud.Client.GetUserDestinations().Single();

            // FailNext affects one request only: the first ping fails, the next succeeds, and the
            // next failure during listing surfaces as ServicesProviderException.
            _cloud.Server.FailNext(500);
            Assert.False(_cloud.Client.PingServer());
            Assert.True(_cloud.Client.PingServer());
            _cloud.Server.FailNext(500);
            Assert.Throws<ServicesProviderException>(() => _cloud.Client.ListPublishes(destination));
        }

        /// <summary>
        /// The signed-in user's token as the host hands it in.
        /// </summary>
        private class Token : IToken
        {
            public Token(string accessToken, string refreshToken)
            {
                AccessToken = accessToken;
                RefreshToken = refreshToken;
                // Defaults to a fresh one-hour token; tests can move CreationTime back to make it
                // look expired.
                CreationTime = DateTime.Now;
                ExpiresIn = 3600;
            }

            public DateTime CreationTime { get; set; }
            public string Scope { get; set; }
            public string AccessToken { get; set; }
            public string TokenType { get; set; }
            public int ExpiresIn { get; set; }
            public string RefreshToken { get; set; }
            public string ObsadexId { get; set; }
            public string EmailAddress { get; set; }
            public string DisplayName { get; set; }
            public string IsActivated { get; set; }

            public ObsaDexAccessToken ToObsaDexAccessToken()
            {
                // Copies only the access token, refresh token, creation time and lifetime.
                return new ObsaDexAccessToken { AccessToken = AccessToken, RefreshToken = RefreshToken, CreationTime = CreationTime, ExpiresIn = ExpiresIn };
            }
        }
    }
}
