/*
 * Runs the YouTube client through OAuth2 sign-in, token storage, video upload, account checks and
 * category listing against a fake server supplied by the test base. The constructor points the
 * static YouTubeDefines endpoints at that server before each test body runs, so every request goes
 * to it. Because these fields are static, the change also stays in effect for later code in the
 * same process. SignIn performs the full flow: it builds the authorization URL, follows it to its
 * callback, and exchanges that callback for tokens stored under RegRoot. Each test then checks
 * both the client's return values and what the server recorded.
 */
using System.IO;
using System.Linq;
using Xunit;
using YouTubeV3;

namespace GoogleServices.Tests
{
    public class YouTubeTests : GoogleTestBase
    {
        public YouTubeTests()
        {
            YouTubeDefines.AUTHORIZATION_SERVER_URL = Server.BaseUri + "auth";
            YouTubeDefines.TOKEN_SERVER_URL = Server.BaseUri + "token";
            YouTubeDefines.GOOGLEAPIS_URL = Server.BaseUri.ToString();
            YouTubeDefines.YOUTUBE_VIDEO_FEED = Server.BaseUri + "feeds/api/videos/";
            YouTubeDefines.YOUTUBE_USER_QUERY = Server.BaseUri + "feeds/api/users/default?v=2.1";
        }

        private YouTube SignIn()
        {
            var youTube = new YouTube(RegRoot);
            string url = null;
            // The return value is ignored here because
            // SignInUrlLeadsBackToCallbackThatFinishesSignIn asserts it.
            youTube.CreateOAuth2AuthorizationURL(ref url);
            Assert.True(youTube.ObtainAccessInfoFromURL(FollowSignIn(url)));
            return youTube;
        }

        [Fact]
        public void SignInUrlLeadsBackToCallbackThatFinishesSignIn()
        {
            var youTube = new YouTube(RegRoot);
            string url = null, shown = null;
            Assert.True(youTube.CreateOAuth2AuthorizationURL(ref url));
            Assert.True(youTube.GetUserAuthorizationURL(ref shown));
            Assert.Equal(url, shown);

            string callback = FollowSignIn(url);
            Assert.True(YouTube.StartsWithCallbackURL(callback));
            // A callback that carries an error instead of a grant must fail, and it must not spoil
            // the valid exchange on the next line.
            Assert.False(youTube.ObtainAccessInfoFromURL("http://localhost/?error=access_denied"));
            Assert.True(youTube.ObtainAccessInfoFromURL(callback));
            Assert.True(youTube.IsAuthenticated());
            // The token persisted under RegRoot must be the newest one the server issued.
            Assert.Equal(Server.IssuedAccessTokens.Last(), StoredAccessToken);
        }

        [Fact]
        public void ResumesWithStoredTokenAndSignsOut()
        {
            SignIn();
            string signInToken = StoredAccessToken;

            // A new client that reads only RegRoot counts as authenticated without signing in
            // again.
            var youTube = new YouTube(RegRoot);
            Assert.True(youTube.IsAuthenticated());
            Assert.True(youTube.LoadAccessToken());
            // After loading, the stored token differs from the one saved at sign-in, so loading
            // gets a new access token from the server.
            Assert.NotEqual(signInToken, StoredAccessToken);

            Assert.True(youTube.ClearAccessToken());
            Assert.False(youTube.IsAuthenticated());
            // After the token is cleared, even a new client finds nothing to load.
            Assert.False(new YouTube(RegRoot).LoadAccessToken());
        }

        [Fact]
        public void UploadsVideoWithItsDetailsAndCaptions()
        {
            var youTube = SignIn();
            var progress = new Progress();
            // The video is 600 × 1024 = 614,400 bytes. The captions file starts empty and is
            // filled on the next line.
            string video = WriteFile("clip.mp4", 600 * 1024), captions = WriteFile("clip.srt", 0), url = null;
            File.WriteAllText(captions, "1\n00:00:00,000 --> 00:00:01,000\nHello\n");

            // The video is held open with read sharing during the upload, so the upload must
            // succeed while another reader has the file open.
            using (new FileStream(video, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.True(youTube.UploadFile(video, "My clip", "A clip", "cats,dogs", "22", captions, YouTube.Privacy.Unlisted,
                    YouTube.Comments.Comments_Allowed, true, true, progress, YouTubeDefines.DEVELOPER_TAG));

            var uploaded = Server.Videos.Single();
            string id = (string)uploaded["id"];
            Assert.Equal("My clip", (string)uploaded["snippet"]["title"]);
            Assert.Equal("A clip", (string)uploaded["snippet"]["description"]);
            // The comma-separated string "cats,dogs" must arrive as two separate tags.
            Assert.Equal(new[] { "cats", "dogs" }, uploaded["snippet"]["tags"].Select(t => (string)t));
            Assert.Equal("22", (string)uploaded["snippet"]["categoryId"]);
            Assert.Equal("unlisted", (string)uploaded["status"]["privacyStatus"]);
            Assert.Equal(File.ReadAllBytes(video), Server.VideoContents[id]);
            Assert.Equal(File.ReadAllText(captions), Server.CaptionOf(id));
            Assert.Equal(100, progress.Reported.Last());
            Assert.True(youTube.GetUploadURL(ref url));
            Assert.Equal("https://www.youtube.com/watch?v=" + id, url);
        }

        [Fact]
        public void CanceledUploadLeavesNoVideo()
        {
            var youTube = SignIn();
            // Cancel is already set before the upload starts. The upload must return false, record
            // an error, leave no video on the server and give no watch URL.
            var progress = new Progress { Cancel = true };
            string url = null;

            Assert.False(youTube.UploadFile(WriteFile("clip.mp4", 600 * 1024), "My clip", "", "", "22", "", YouTube.Privacy.Public,
                YouTube.Comments.Comments_Allowed, true, true, progress, YouTubeDefines.DEVELOPER_TAG));

            Assert.NotNull(youTube.GetError());
            Assert.Empty(Server.Videos);
            Assert.False(youTube.GetUploadURL(ref url));
        }

        [Fact]
        public void ObtainsUserEMail()
        {
            var youTube = SignIn();
            string email = null;
            Assert.True(youTube.ObtainUserEMail());
            youTube.GetUserEMail(ref email);
            Assert.Equal(Server.Email, email);
        }

        [Fact]
        public void LinkedAccountNeedsAYouTubeChannel()
        {
            var youTube = SignIn();
            Assert.True(youTube.IsLinkedAccount());
            // The flag is changed after sign-in, and the same client then reports that it is not
            // linked, so the channel is looked up on each call.
            Server.HasYouTubeChannel = false;
            Assert.False(youTube.IsLinkedAccount());
        }

        [Fact]
        public void ListsOnlyAssignableCategories()
        {
            var youTube = SignIn();
            int count = 0;
            string label = null, term = null;
            Assert.True(youTube.GetCategories(ref count));
            // Only categories whose third tuple item is true are counted.
            Assert.Equal(Server.Categories.Count(c => c.Item3), count);
            // Index 1 must resolve to category term "22", the same id used in the upload test.
            Assert.True(youTube.GetCategory(1, ref label, ref term));
            Assert.Equal("People & Blogs", label);
            Assert.Equal("22", term);
        }
    }
}
