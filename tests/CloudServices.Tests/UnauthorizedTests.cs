/*
 * Checks that each cloud API client rejects a token pair that the local Cloud instance never
 * issued, instead of returning data. Each client is built with the same forged token provider. The
 * account API is the one case that reports the rejection as PresentApiException rather than
 * UnauthorizedException.
 */
using System;
using System.IO;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.AssetService;
using ObsaDex.CloudServices.Api.Apis.Assessment;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.Models.AssetService;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace CloudServices.Tests
{
    public class UnauthorizedTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own Cloud, and
        /// Dispose releases it afterwards.
        /// </summary>
        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void ServicesRefuseATokenTheyDidNotIssue()
        {
            // The forged pair has the current creation time and a one-hour expiry, so it does not
            // look expired on the client side and only the server can refuse it.
            var forged = new ExistingTokenPairAccessTokenProvider(_cloud.Config(),
                new ObsaDexAccessToken { AccessToken = "forged", RefreshToken = "forged", CreationTime = DateTime.Now, ExpiresIn = 3600 });
            var config = new ApiConfig(_cloud.Url);

            Assert.Throws<UnauthorizedException>(() => new StorageClient(forged, _cloud.Url).GetContentUri("any"));
            Assert.Throws<UnauthorizedException>(() => new LibraryApi(forged, config).GetUserDestinations());
            Assert.Throws<UnauthorizedException>(() => new CollectionApi(forged, config).CreateCollection(new CreateCollectionRequest { Name = "n", Title = "t", Description = "d" }));
            Assert.Throws<UnauthorizedException>(() => new ProfileApi(forged, _cloud.Url).GetProfile("me", "default"));
            // Unlike the other clients, the assessment client gets the base URL with its trailing
            // slash removed.
            Assert.Throws<UnauthorizedException>(() => new AssessmentApi(forged, _cloud.Url.TrimEnd('/')).GetAssessment("any"));
            Assert.Throws<PresentApiException>(() => new AccountApi(forged, config).GetRegistrationToken());
        }
    }
}
