/*
 * Drives the presentation client and the media API against a running cloud. It signs in with a
 * password or with only an account id, creates and completes a presentation from temporary files,
 * fetches it by share hash and deletes it. It also gets a registration token and posts thumbnails.
 * Server-side results are checked through the server's Presentation store as well as through the
 * client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis;
using ObsaDex.CloudServices.Api.Apis.Presentation;
using ObsaDex.CloudServices.Api.Clients.Presentation;
using ObsaDex.CloudServices.Api.Models;
using Xunit;

namespace CloudServices.Tests
{
    public class PresentationTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();
        private readonly PresentationClient _client;

        public PresentationTests()
        {
            // The cloud's one base URL is given for each service address in the config, since a
            // single server answers them all.
            _client = new PresentationClient(new PresentationConfig(_cloud.Url, _cloud.Url, Cloud.ClientId, Cloud.ClientSecret, null, _cloud.Url, null));
        }

        public void Dispose() { _cloud.Dispose(); }

        /// <summary>
        /// Complete takes file paths, so content reaches it through a new temp file holding the
        /// text.
        /// </summary>
        private static string FileWith(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void CreatesCompletesGetsAndDeletesAPresentation()
        {
            Assert.Equal("Ann", _client.SignIn(Cloud.Email, Cloud.Password).DisplayName);

            var upload = _client.CreatePresentation("Demo", "private");
            upload.Description = "A demo";
            // The description is set before Complete and is later found on the stored media
            // record, so Complete carries it to the server.
            upload.Complete(FileWith("video"), FileWith("poster"), null, null);

            var fetched = _client.GetPresentation(upload.ShareHash);
            Assert.Equal(upload.FileId, fetched.FileId);
            // Downloading the fetched file URI returns the uploaded text, which shows the video
            // file reached storage.
            Assert.Equal("video", new WebClient().DownloadString(fetched.FileUri));
            var media = _cloud.Server.Presentation.FindMedia(upload.FileId);
            Assert.Equal("A demo", media.Description);
            Assert.Equal(upload.PosterId, media.PosterFileId);
            _client.DeletePresentation(upload.ShareHash);
            // After deletion the share hash no longer resolves and the client throws.
            Assert.Throws<GetPresentationException>(() => _client.GetPresentation(upload.ShareHash));
        }

        [Fact]
        public void GetsARegistrationTokenForAnAccountId()
        {
            // Signs in with only the account id, with no password.
            _client.SignIn(_cloud.UserId);

            // Asks for a token lasting one hour that can be used once.
            var token = _client.GetRegistrationToken(TimeSpan.FromHours(1), 1);

            Assert.Equal(1, token.MaxUses);
            Assert.NotNull(token.ExpirationDate);
            // Only checks that the consumption URL answers without an error.
            new WebClient().DownloadString(token.ConsumptionUrl);
        }

        [Fact]
        public void PostsTheThumbnailsOfAMedia()
        {
            var provider = _cloud.SignIn();
            var video = _cloud.Store("video");

            new MediaApi(provider, new ApiConfig(_cloud.Url)).PostMedia(new MediaInfo
            {
                VideoId = video,
                Title = "Demo",
                Thumbnails = new List<ThumbnailInfo> { new ThumbnailInfo { offset = 1500, rect = new List<int> { 0, 0, 64, 36 } } }
            });

            // The offset posted with the thumbnail is read back from the server's stored media
            // record.
            Assert.Equal(1500, (int)_cloud.Server.Presentation.FindMedia(video).Thumbnails[0]["offset"]);
            // An unknown video id makes PostMedia throw.
            Assert.Throws<PostMediaException>(() => new MediaApi(provider, new ApiConfig(_cloud.Url)).PostMedia(new MediaInfo { VideoId = "nope" }));
        }
    }
}
