using System;
using System.IO;
using System.Linq;
using System.Net;
using DrariZo;
using GoogleServer;
using Microsoft.Win32;
using Xunit;
using YouTubeV3;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Part.Tests
{
    /// <summary>
    /// 001's Drive and YouTube bridges called as the native host calls them, with its strings and
    /// progress callback stood in, against the Google stand-in.
    /// </summary>
    public unsafe class BridgeTests : IDisposable
    {
        private readonly GoogleStandIn _server = new GoogleStandIn();
        /// <summary>
        /// A fresh GUID per test instance keeps stored tokens from one test from making the next
        /// one start already signed in.
        /// </summary>
        private readonly string _regRoot = @"Software\PartTests\" + Guid.NewGuid().ToString("N");
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public BridgeTests()
        {
            // These endpoint fields are static and shared by every test, which is why the assembly
            // turns off test parallelization.
            GoogleDriveDefines.AUTHORIZATION_SERVER_URL = YouTubeDefines.AUTHORIZATION_SERVER_URL = _server.BaseUri + "auth";
            GoogleDriveDefines.TOKEN_SERVER_URL = YouTubeDefines.TOKEN_SERVER_URL = _server.BaseUri + "token";
            GoogleDriveDefines.GOOGLEAPIS_URL = YouTubeDefines.GOOGLEAPIS_URL = _server.BaseUri.ToString();
            YouTubeDefines.YOUTUBE_VIDEO_FEED = _server.BaseUri + "feeds/api/videos/";
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            _server.Dispose();
            // Passing false means no exception is thrown if the test never wrote under this key.
            Registry.CurrentUser.DeleteSubKeyTree(_regRoot, false);
            Directory.Delete(_folder, true);
        }

        // Opens the sign-in page as the browser would and returns the callback URL it ends on.
        private static string FollowSignIn(string signInUrl)
        {
            var request = (HttpWebRequest)WebRequest.Create(signInUrl);
            // Redirects are not followed, so the callback URL can be read from the Location header
            // instead of being requested.
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse)request.GetResponse())
                return response.Headers["Location"];
        }

        private string WriteFile(string name, int size)
        {
            var bytes = new byte[size];
            // Seeding with the size makes the content repeatable for a given size, for example 300
            // * 1024 always gives the same bytes.
            new Random(size).NextBytes(bytes);
            string path = Path.Combine(_folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Runs the full sign-in and returns a handle that is already authenticated. The caller
        /// must release it with GoogleDriveFree.
        /// </summary>
        private void* SignedInDrive()
        {
            void* drive;
            fixed (char* registry = _regRoot)
                Assert.Equal(0, Module1.GoogleDriveCreate(&drive, registry));
            // For Drive, -1 means not authenticated and 0 means authenticated.
            Assert.Equal(-1, Module1.GoogleDriveIsAuthenticated(drive));
            Assert.Equal(0, Module1.GoogleDriveRequestUserAuthorization(drive));
            string url = null;
            // The sign-in URL exists only after GoogleDriveRequestUserAuthorization has succeeded,
            // so these two steps must stay in this order.
            GlobalObjs._GCLibMap[*(int*)drive].GetUserAuthorizationURL(ref url);
            fixed (char* callback = FollowSignIn(url))
            {
                Assert.Equal(0, Module1.GoogleDriveIsCallbackURL(callback));
                Assert.Equal(0, Module1.GoogleDriveObtainAccessToken(drive, callback));
            }
            Assert.Equal(0, Module1.GoogleDriveIsAuthenticated(drive));
            return drive;
        }

        [Fact]
        public void DriveSignsInThroughTheCallbackUrlAndRefusesOthers()
        {
            void* drive = SignedInDrive();
            fixed (char* other = "https://example.com/?code=1")
                Assert.Equal(-1, Module1.GoogleDriveIsCallbackURL(other));
            // Takes the smallest key that is not in the map, so the pointer below refers to a
            // handle the library never issued.
            int unknown = 0;
            while (GlobalObjs._GCLibMap.ContainsKey(unknown))
                unknown++;
            Assert.Equal(-1, Module1.GoogleDriveIsAuthenticated(&unknown));
            Assert.Equal(0, Module1.GoogleDriveFree(&drive));
            // The map is empty only if freeing removed this handle and no other test's handle is
            // still live, which depends on tests running one at a time.
            Assert.Empty(GlobalObjs._GCLibMap);
        }

        [Fact]
        public void DriveMakesTheAppFolderUploadsListsAndDownloadsWithProgress()
        {
            void* drive = SignedInDrive();
            Assert.Equal(0, Module1.GoogleDriveCreateSOLVOFENFolder(drive));
            Assert.Equal(-1, Module1.GoogleDriveCreateSOLVOFENFolder(drive));
            // Files[0] is the folder just created, and the upload below becomes Files[1].
            string folderId = (string)_server.Files[0]["id"], path = WriteFile("clip.mp4", 300 * 1024);

            using (var progress = new NativeProgress())
            fixed (char* file = path, title = "clip.mp4", folder = folderId)
            {
                Assert.Equal(0, Module1.GoogleDriveUploadFile(drive, file, title, folder, (IGoogleDriveProgress*)progress.Pointer, (int)GoogleDrivePrivacySetting.GOOGLEDRIVE_Private));
                Assert.Equal(File.ReadAllBytes(path), _server.FileContents[(string)_server.Files[1]["id"]]);
                // Progress must finish at exactly 100, not merely increase.
                Assert.Equal(100, progress.Reported.Last());
            }

            Assert.Equal(0, Module1.GoogleDriveRetrieveAllFolders(drive));
            void* iterator;
            int isFolder, sharedWithMe;
            Assert.Equal(0, Module1.GoogleDriveItemIteratorCreate(drive, &iterator));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorBegin(iterator));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorIsFolder(iterator, &isFolder, &sharedWithMe));
            Assert.Equal(1, isFolder);
            // Next returns -1 once past the only item, which proves the folder listing holds a
            // single entry.
            Assert.Equal(-1, Module1.GoogleDriveItemIteratorNext(iterator));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorFree(&iterator));

            // A Drive query string that limits the listing to children of the app folder.
            fixed (char* query = "'" + folderId + "' in parents")
                Assert.Equal(0, Module1.GoogleDriveRetrieveItems(drive, query, true));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorCreate(drive, &iterator));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorBegin(iterator));
            Assert.Equal(0, Module1.GoogleDriveItemIteratorIsFolder(iterator, &isFolder, &sharedWithMe));
            Assert.Equal(0, isFolder);
            // The DriveItem is read before the iterator is freed, because its URL and size come
            // from the iterator's current entry.
            DriveItem clip = GlobalObjs._GCIteratorMap[*(int*)iterator].GetCurrent();
            Assert.Equal(0, Module1.GoogleDriveItemIteratorFree(&iterator));

            string target = Path.Combine(_folder, "download.mp4");
            using (var progress = new NativeProgress())
            fixed (char* url = clip.GetURL(), file = target)
            {
                Assert.Equal(0, Module1.GoogleDriveDownloadFile(drive, url, (int)clip.GetSize(), file, (IGoogleDriveProgress*)progress.Pointer));
                Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(target));
                Assert.Equal(100, progress.Reported.Last());
                File.Delete(target);
                // Setting the cancel flag makes the second download return -1, and it must leave
                // no partial file behind.
                progress.Cancel = true;
                Assert.Equal(-1, Module1.GoogleDriveDownloadFile(drive, url, (int)clip.GetSize(), file, (IGoogleDriveProgress*)progress.Pointer));
                Assert.False(File.Exists(target));
            }
            // A quota of one byte makes the 300 KiB upload fail. The null folder and progress
            // pointer are accepted here.
            _server.QuotaBytesTotal = 1;
            fixed (char* file = path, title = "full.mp4")
                Assert.Equal(-1, Module1.GoogleDriveUploadFile(drive, file, title, null, null, 0));
            Assert.Equal(0, Module1.GoogleDriveFree(&drive));
        }

        [Fact]
        public void YouTubeSignsInUploadsWithProgressAndHandsBackTheUrlInTwoSteps()
        {
            void* youTube;
            fixed (char* registry = _regRoot)
                Assert.Equal(0, Module1.YouTubeCreate(&youTube, registry));
            // YouTube reports 0 for not authenticated and 1 for authenticated, unlike Drive's -1
            // and 0.
            Assert.Equal(0, Module1.YouTubeIsAuthenticated(youTube));
            Assert.Equal(0, Module1.YouTubeCreateOAuth2AuthorizationURL(youTube));
            string signIn = null;
            GlobalObjects._GCInstanceMap[*(int*)youTube].GetUserAuthorizationURL(ref signIn);
            fixed (char* callback = FollowSignIn(signIn))
            {
                Assert.Equal(0, Module1.YouTubeIsCallbackURL(callback));
                Assert.Equal(0, Module1.YouTubeObtainAccess(youTube, callback));
            }
            Assert.Equal(1, Module1.YouTubeIsAuthenticated(youTube));

            string video = WriteFile("clip.mp4", 300 * 1024);
            using (var progress = new NativeProgress())
            fixed (char* file = video, title = "My clip", description = "A clip", keywords = "cats", category = "22", captions = "", tag = YouTubeDefines.DEVELOPER_TAG)
            {
                Assert.Equal(0, Module1.YouTubeUpload(youTube, file, title, description, keywords, category, captions,
                    (int)YouTube.Privacy.Unlisted, (int)YouTube.Comments.Comments_Allowed, 1, 1, (IYouTubeProgress*)progress.Pointer, tag));
                Assert.Equal(100, progress.Reported.Last());
            }
            // Single also asserts that the upload created exactly one video.
            string id = (string)_server.Videos.Single()["id"];
            Assert.Equal(File.ReadAllBytes(video), _server.VideoContents[id]);

            int size = 0;
            // The first call with a null buffer only fills in size. The second call writes into a
            // buffer of that size.
            Assert.Equal(0, Module1.YouTubeGetURL(youTube, null, &size));
            char* url = stackalloc char[size];
            Assert.Equal(0, Module1.YouTubeGetURL(youTube, url, &size));
            // new string(char*) reads up to the first null char, so this only passes if the
            // written URL is terminated within size.
            Assert.Equal("https://www.youtube.com/watch?v=" + id, new string(url));
            Assert.Equal(0, Module1.YouTubeFree(&youTube));
        }
    }
}
