/*
 * Exercises the profile API and the account client against a running cloud, using an API signed in
 * with a password. Profiles are created, merged, read, patched over raw HTTP and deleted. Several
 * users are looked up by id and by email. The account client is tried with a trusted-scope client
 * token, a default-scope one, an unknown user and a server failure injected with FailNext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis.Profile;
using ObsaDex.CloudServices.Api.Clients.Account;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace CloudServices.Tests
{
    public class ProfileTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();
        private readonly ProfileApi _api;

        public ProfileTests()
        {
            _api = new ProfileApi(_cloud.SignIn(), _cloud.Url);
        }

        public void Dispose() { _cloud.Dispose(); }

        private UserProfile Prefs(string key, string value)
        {
            // Builds a one-item profile named prefs for the cloud's user.
            return new UserProfile(_cloud.UserId, "prefs", new Dictionary<string, ProfileItem> { { key, new ProfileItem(value) } });
        }

        [Fact]
        public void CreatesReadsUpsertsAndDeletesProfiles()
        {
            _api.CreateProfile(Prefs("theme", "dark"));
            // Upsert merges into the existing prefs profile, and the theme item from CreateProfile
            // is still read below. The array item is sent as JSON text marked with the Array type.
            _api.UpsertProfile(new UserProfile(_cloud.UserId, "prefs", new Dictionary<string, ProfileItem> { { "tags", new ProfileItem("[\"a\",\"b\"]", ProfileItemType.Array) } }));

            // The read by me here, and the PATCH path below, both reach the signed-in user's
            // profile, as the checks on their values show.
            var prefs = _api.GetProfileAsync("me", "prefs").Result;
            Assert.Equal("dark", prefs.Data["theme"].RawValue);
            Assert.Equal(new[] { "a", "b" }, prefs.Data["tags"].AsType<List<string>>());
            // The user also has a default profile besides prefs. Keys are sorted, so the
            // dictionary's own order does not matter.
            Assert.Equal(new[] { "default", "prefs" }, _api.GetProfiles(_cloud.UserId).Keys.OrderBy(k => k));
            // Creating a profile that already exists throws rather than overwriting it.
            Assert.Throws<ProfileAlreadyExistsException>(() => _api.CreateProfile(Prefs("theme", "light")));
            // Another client may store an object; it is read back as its JSON text.
            using (var web = new WebClient())
            {
                // Uses a token from a new password sign-in and sends the PATCH straight to the
                // REST path, not through ProfileApi.
                web.Headers[HttpRequestHeader.Authorization] = "Bearer " + _cloud.SignIn().GetAccessToken().AccessToken;
                web.UploadString(_cloud.Url + "api/v1/profiles/me/prefs", "PATCH", "{\"window\":{\"width\":800}}");
            }
            Assert.Equal("{\"width\":800}", _api.GetProfile("me", "prefs").Data["window"].RawValue);
            // DeleteProfile reports whether it removed something: true the first time, false once
            // the profile is gone.
            Assert.True(_api.DeleteProfile(_cloud.UserId, "prefs"));
            Assert.False(_api.DeleteProfile(_cloud.UserId, "prefs"));
            Assert.Throws<ProfileNotFoundException>(() => _api.GetProfile(_cloud.UserId, "prefs"));
        }

        [Fact]
        public void LooksUpSeveralUsersByIdsAndEmails()
        {
            var bob = _cloud.Server.Sts.AddUser("bob@example.com", "x", "Bob");

            // The unknown id yields no entry, so three ids give two results. Only the displayName
            // item of the default profile is asked for.
            var byIds = _api.GetProfilesByObsaDexIdForMultipleUsers(new[] { _cloud.UserId, bob, "nobody" }, new[] { "default" }, new[] { "displayName" });
            var byEmails = _api.GetProfilesByEmailAddressForMultipleUsersAsync(new[] { "bob@example.com" }).Result;

            Assert.Equal("Bob", byIds[bob].Single().Data["displayName"].RawValue);
            Assert.Equal(2, byIds.Count);
            // The result of the email lookup is keyed by user id and holds no _email item.
            Assert.False(byEmails[bob].Single().Data.ContainsKey("_email"));
        }

        [Fact]
        public void AccountClientReadsTheUsersDefaultProfile()
        {
            // A client-credential token with the trusted profile scope. The same call with a token
            // from the default config throws AccountClientAccessException.
            var trusted = new ClientCredentialAccessTokenProvider(_cloud.Config(ApiScopes.SolvofenProfileTrustedScope));
            var client = new AccountClient(trusted, _cloud.Url);

            var user = client.GetUserForObsaDexId(_cloud.UserId);

            Assert.Equal(Cloud.Email, user.EmailAddress);
            Assert.Equal("Ann", user.DisplayName);
            Assert.True(user.IsActivated);
            Assert.Throws<AccountClientAccessException>(() => new AccountClient(new ClientCredentialAccessTokenProvider(_cloud.Config()), _cloud.Url).GetUserForObsaDexId(_cloud.UserId));
            // The async form wraps the failure for an unknown id in an AggregateException whose
            // inner exception is ProfileApiException.
            Assert.IsType<ProfileApiException>(Assert.Throws<AggregateException>(() => client.GetUserForObsaDexIdAsync("nobody").Wait()).InnerException);
        }

        [Fact]
        public void AccountClientReportsAFailingService()
        {
            var client = new AccountClient(_cloud.SignIn(), _cloud.Url);
            client.GetUserForObsaDexId(_cloud.UserId);
            // The first call succeeds. FailNext then makes the server answer the next request with
            // status 500.
            _cloud.Server.FailNext(500);

            var task = client.GetUserForObsaDexIdAsync(_cloud.UserId);

            // Waits at most ten seconds, so a task that never ends fails the test instead of
            // hanging it. A finished task must carry ProfileApiException.
            Assert.True(((IAsyncResult)task).AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)), "the task never completed");
            Assert.IsType<ProfileApiException>(task.Exception.InnerException);
        }
    }
}
