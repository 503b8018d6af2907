/*
 * Exercises GoogleDriveLib against the Google server from GoogleTestBase. The constructor first
 * points GoogleDriveDefines' static sign-in, token and API URLs at that server's base address.
 * SignIn runs the whole flow: it asks the library for the consent URL, follows it to the callback,
 * and exchanges that for a token, which the library keeps under the registry key RegRoot. The
 * tests cover token reuse and sign-out, making the app folder, choosing the upload folder, uploads
 * with progress, privacy and quota, paged listings, and downloads. They check the results by
 * reading the server's Files, FileContents and Permissions directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DrariZo;
using Microsoft.Win32;
using Xunit;

namespace GoogleServices.Tests
{
    public class DriveTests : GoogleTestBase
    {
        public DriveTests()
        {
            // These fields are static, so they stay pointed at this server until the next test
            // instance sets them for its own server.
            GoogleDriveDefines.AUTHORIZATION_SERVER_URL = Server.BaseUri + "auth";
            GoogleDriveDefines.TOKEN_SERVER_URL = Server.BaseUri + "token";
            GoogleDriveDefines.GOOGLEAPIS_URL = Server.BaseUri.ToString();
        }

        private GoogleDriveLib SignIn()
        {
            var drive = new GoogleDriveLib(RegRoot);
            string url = null;
            drive.RequestUserAuthorization(ref url);
            // FollowSignIn's result is handed over as the callback URL carrying the new code.
            Assert.True(drive.ObtainAccessToken(FollowSignIn(url)));
            return drive;
        }

        [Fact]
        public void SignInUrlLeadsBackToCallbackThatFinishesSignIn()
        {
            var drive = new GoogleDriveLib(RegRoot);
            string url = null, shown = null, email = null;
            Assert.True(drive.RequestUserAuthorization(ref url));
            Assert.True(drive.GetUserAuthorizationURL(ref shown));
            Assert.Equal(url, shown);
            Assert.StartsWith(Server.BaseUri + "auth?", url);

            string callback = FollowSignIn(url);
            Assert.True(GoogleDriveLib.StartsWithCallbackURL(callback));
            // The redirect carries the requested scope back after the code.
            Assert.Contains("&scope=", callback);
            Assert.True(drive.ObtainAccessToken(callback));

            Assert.True(drive.IsAuthenticated());
            drive.GetUserEMail(ref email);
            Assert.Equal(Server.Email, email);
            // The token the library stored is the last one the server issued.
            Assert.Equal(Server.IssuedAccessTokens.Last(), StoredAccessToken);
        }

        [Fact]
        public void CallbackWithoutCodeIsRefused()
        {
            var drive = new GoogleDriveLib(RegRoot);
            // An address that is not the library's callback, or a callback with an error instead
            // of a code, must not sign in.
            Assert.False(GoogleDriveLib.StartsWithCallbackURL("https://example.com/?code=1"));
            Assert.False(drive.ObtainAccessToken("https://example.com/?code=1"));
            Assert.False(drive.ObtainAccessToken("http://localhost/?error=access_denied"));
            Assert.False(drive.IsAuthenticated());
        }

        [Fact]
        public void ResumesWithStoredTokenAndSignsOut()
        {
            SignIn();
            string signInToken = StoredAccessToken;

            var drive = new GoogleDriveLib(RegRoot);
            string name = null, email = null;
            // A fresh instance over the same registry key counts as signed in from what was
            // stored. LoadAccessToken then gets a newly issued access token, so the stored one no
            // longer matches the sign-in token.
            Assert.True(drive.IsAuthenticated());
            Assert.True(drive.LoadAccessToken());
            drive.GetUserName(ref name);
            drive.GetUserEMail(ref email);
            Assert.Equal(Server.UserName, name);
            Assert.Equal(Server.Email, email);
            Assert.NotEqual(signInToken, StoredAccessToken);

            Assert.True(drive.ClearAccessToken());
            Assert.False(drive.IsAuthenticated());
            // Signing out also clears what was stored, so a new instance over the same key is not
            // signed in.
            Assert.False(new GoogleDriveLib(RegRoot).IsAuthenticated());
        }

        [Fact]
        public void CreatesAppFolderSharedByLinkOnce()
        {
            var drive = SignIn();
            // While inserts fail, the server answers 500 and creation reports false. The next call
            // succeeds, and the third finds the folder already made and returns false.
            Server.FailFileInserts = true;
            Assert.False(drive.CreateSOLVOFENFolder());
            Server.FailFileInserts = false;
            Assert.True(drive.CreateSOLVOFENFolder());
            Assert.False(drive.CreateSOLVOFENFolder());

            var folder = Server.Files.Single();
            Assert.Equal(GoogleDriveDefines.SOLVOFEN_FOLDER_NAME, (string)folder["title"]);
            // Sharing by link shows up as an "anyone" permission with withLink set.
            Assert.Contains(Server.Permissions[(string)folder["id"]], p => (string)p["type"] == "anyone" && (bool)p["withLink"]);
            string name = null, id = null;
            drive.GetCurrentFolder(ref name, ref id);
            Assert.Equal((string)folder["id"], id);

            // Another machine of the same user finds the folder on the drive.
            Registry.CurrentUser.DeleteSubKeyTree(RegRoot);
            Assert.False(SignIn().CreateSOLVOFENFolder());
            Assert.Single(Server.Files);
        }

        [Fact]
        public void DefaultUploadFolderIsKeptWhileItIsAFolder()
        {
            var drive = SignIn();
            drive.CreateSOLVOFENFolder();
            string folderId = (string)Server.Files[0]["id"];
            drive.UploadFile(WriteFile("clip.mp4", 10), "clip.mp4", folderId, new Progress(), GoogleDrivePrivacySetting.GOOGLEDRIVE_Private, ref noSpace);
            string fileId = (string)Server.Files[1]["id"];

            string name = null, id = null;
            // A folder id keeps the server's title for that folder, not the name passed in.
            drive.SetCurrentFolder("Renamed", folderId);
            drive.GetCurrentFolder(ref name, ref id);
            Assert.Equal(GoogleDriveDefines.SOLVOFEN_FOLDER_NAME, name);
            Assert.Equal(folderId, id);

            // Files[1] is the uploaded clip, not a folder, so the choice falls back to My Drive
            // with an empty id.
            drive.SetCurrentFolder("clip.mp4", fileId);
            drive.GetCurrentFolder(ref name, ref id);
            Assert.Equal("My Drive", name);
            Assert.Equal(string.Empty, id);
        }

        [Fact]
        public void UploadsWithProgressAndPrivacy()
        {
            var drive = SignIn();
            drive.CreateSOLVOFENFolder();
            string folderId = (string)Server.Files[0]["id"];
            var progress = new Progress();
            // At 600 KiB the resumable session may receive the file in one PUT or several. The
            // server checks each chunk's first byte against the bytes already held.
            string path = WriteFile("clip.mp4", 600 * 1024), url = null;

            Assert.True(drive.UploadFile(path, "My clip.mp4", folderId, progress, GoogleDrivePrivacySetting.GOOGLEDRIVE_PublicWithLink, ref noSpace));

            var file = Server.Files[1];
            Assert.Equal(System.IO.File.ReadAllBytes(path), Server.FileContents[(string)file["id"]]);
            // The server keeps the metadata's mimeType, or else the X-Upload-Content-Type header,
            // so one of them must carry video/mp4.
            Assert.Equal("video/mp4", (string)file["mimeType"]);
            Assert.Equal(folderId, (string)file["parents"][0]["id"]);
            Assert.Contains(Server.Permissions[(string)file["id"]], p => (string)p["type"] == "anyone");
            Assert.Equal(100, progress.Reported.Last());
            Assert.True(drive.GetUploadURL(ref url));
            Assert.Equal((string)file["alternateLink"], url);

            // A cancelled upload has stopped reporting once UploadFile returns.
            var cancelled = new Progress { Cancel = true };
            drive.UploadFile(path, "Cancelled.mp4", folderId, cancelled, GoogleDrivePrivacySetting.GOOGLEDRIVE_Private, ref noSpace);
            int reported = cancelled.Reported.Count;
            // The one-second wait gives any late report time to arrive before the counts are
            // compared.
            System.Threading.Thread.Sleep(1000);
            Assert.Equal(reported, cancelled.Reported.Count);
        }

        [Fact]
        public void UploadIsRefusedWhenTheQuotaIsShort()
        {
            var drive = SignIn();
            // 1001 bytes against a 1000-byte quota with nothing used: the upload is refused and
            // noSpace set before any file reaches the server.
            Server.QuotaBytesTotal = 1000;
            Assert.False(drive.UploadFile(WriteFile("clip.mp4", 1001), "clip.mp4", "", new Progress(), GoogleDrivePrivacySetting.GOOGLEDRIVE_Public, ref noSpace));
            Assert.True(noSpace);
            Assert.Empty(Server.Files);
        }

        [Fact]
        public void ListsFoldersAndItemsAndDownloadsWithProgress()
        {
            var drive = SignIn();
            drive.CreateSOLVOFENFolder();
            string folderId = (string)Server.Files[0]["id"];
            drive.UploadFile(WriteFile("notes.txt", 5), "notes.txt", folderId, new Progress(), GoogleDrivePrivacySetting.GOOGLEDRIVE_Public, ref noSpace);
            string path = WriteFile("clip.mp4", 300 * 1024);
            drive.UploadFile(path, "clip.mp4", folderId, new Progress(), GoogleDrivePrivacySetting.GOOGLEDRIVE_Public, ref noSpace);
            drive.UploadFile(WriteFile("take.mov", 5), "take", folderId, new Progress(), GoogleDrivePrivacySetting.GOOGLEDRIVE_Public, ref noSpace);
            // One file a page: the clip and the take are on later pages.
            Server.PageSize = 1;

            Assert.True(drive.GetItems("mimeType = 'application/vnd.google-apps.folder'", false));
            var folders = Walk(drive.GetDriveList());
            Assert.Equal(new[] { GoogleDriveDefines.SOLVOFEN_FOLDER_NAME }, folders.Select(i => i.GetName()));
            Assert.True(folders[0].GetIsFolder());
            Assert.True(folders[0].GetIsSharedWithMe());

            // The folder holds three files, so with one file a page the library must follow
            // nextPageToken to reach the clip and the take.
            Assert.True(drive.GetItems("'" + folderId + "' in parents", true));
            var items = Walk(drive.GetDriveList());
            var clip = items.Single(i => i.GetName() == "clip.mp4");
            // The server builds fileExtension from the title, and "take" has no dot, so the
            // expected mov cannot come from that field.
            Assert.Equal("mov", items.Single(i => i.GetName() == "take").GetExtension());
            Assert.Equal("clip.mp4", clip.GetName());
            Assert.Equal("mp4", clip.GetExtension());
            Assert.False(clip.GetIsFolder());

            var progress = new Progress();
            bool canceled = false, outOfSpace = false;
            string target = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp4");
            // Progress must end at 100, and the downloaded bytes must equal the uploaded file.
            Assert.True(drive.DownloadFile(clip.GetURL(), target, clip.GetSize(), progress, ref canceled, ref outOfSpace));
            Assert.Equal(System.IO.File.ReadAllBytes(path), System.IO.File.ReadAllBytes(target));
            Assert.Equal(100, progress.Reported.Last());
            System.IO.File.Delete(target);

            // The target was deleted above, so after a cancelled download it must not exist at
            // all.
            Assert.False(drive.DownloadFile(clip.GetURL(), target, clip.GetSize(), new Progress { Cancel = true }, ref canceled, ref outOfSpace));
            Assert.True(canceled);
            Assert.False(System.IO.File.Exists(target));
        }

        /// <summary>
        /// Shared ref flag for UploadFile; xUnit makes a new instance for each test, so it starts
        /// false every time.
        /// </summary>
        private bool noSpace;

        private static List<DriveItem> Walk(IList<DriveItem> items)
        {
            var walked = new List<DriveItem>();
            // GetIterator takes the list by ref. Begin reports whether there is a first item and
            // MoveNext whether there is another, so an empty list gives an empty result.
            var iterator = DriveItem.GetIterator(ref items);
            for (bool more = iterator.Begin(); more; more = iterator.MoveNext())
            {
                walked.Add(iterator.GetCurrent());
            }
            return walked;
        }
    }
}
