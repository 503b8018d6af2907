/*
 * Checks each token provider against the running cloud's token service: the password grant, client
 * credentials with and without a user, a one-time authorization code, a refreshed expired pair, a
 * thread-safe wrapper, and sign-in tokens. It also checks how token errors map to exception types.
 * Server state, such as grants and sign-in tokens, is read back through Server.Sts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaDex.CloudServices.Api;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.OAuth;
using Xunit;

namespace CloudServices.Tests
{
    public class TokenTests : IDisposable
    {
        private readonly Cloud _cloud = new Cloud();

        public void Dispose() { _cloud.Dispose(); }

        [Fact]
        public void SignsInWithThePasswordGrant()
        {
            var token = _cloud.SignIn().GetAccessToken();

            Assert.Equal(_cloud.UserId, token.ObsadexId);
            Assert.Equal(Cloud.Email, token.EmailAddress);
            Assert.Equal("Ann", token.DisplayName);
            // The server keeps a grant record for the issued access token.
            Assert.NotNull(_cloud.Server.Sts.FindGrant(token.AccessToken));
        }

        [Fact]
        public void GetsClientTokensWithAndWithoutAnAccountId()
        {
            var clientToken = new ClientCredentialAccessTokenProvider(_cloud.Config()).GetAccessToken();
            // Passing a user id makes the client token act for that user, so it carries the user's
            // id. Without one, the grant has no user.
            var onBehalf = new ClientCredentialAccessTokenProvider(_cloud.Config(), _cloud.UserId).GetAccessTokenAsync().Result;

            Assert.Null(_cloud.Server.Sts.FindGrant(clientToken.AccessToken).User);
            Assert.Equal(_cloud.UserId, onBehalf.ObsadexId);
        }

        [Fact]
        public void ExchangesAnAuthorizationCodeOnce()
        {
            var code = _cloud.Server.Sts.IssueAuthorizationCode(Cloud.ClientId, _cloud.UserId, "http://localhost/done");

            // The first exchange of the code succeeds; reusing the same code throws
            // InvalidGrantException.
            Assert.Equal(_cloud.UserId, new SimpleAccessTokenProvider(code, _cloud.Config()).GetAccessToken().ObsadexId);
            Assert.Throws<InvalidGrantException>(() => new SimpleAccessTokenProvider(code, _cloud.Config()).GetAccessToken());
        }

        [Fact]
        public void RefreshesAnExpiredExistingTokenPair()
        {
            // The lifetime is zero only while this pair is issued, so the pair is already expired.
            // Tokens issued later last an hour.
            _cloud.Server.Sts.TokenLifetimeSeconds = 0;
            var issued = _cloud.Server.Sts.IssueTokens(Cloud.ClientId, _cloud.UserId);
            _cloud.Server.Sts.TokenLifetimeSeconds = 3600;
            // ExpiresIn of 0 also marks the pair as expired on the client, so the first API call
            // must refresh it.
            var pair = new ObsaDexAccessToken { AccessToken = issued.AccessToken, RefreshToken = issued.RefreshToken, CreationTime = DateTime.Now, ExpiresIn = 0 };
            var provider = new ExistingTokenPairAccessTokenProvider(_cloud.Config(), pair);

            var signIn = new SignInTokenApi(provider, _cloud.Url).GetSignInToken();

            Assert.Equal(_cloud.UserId, _cloud.Server.Sts.FindSignInToken(signIn.Token).User.ObsaDexId);
            // The provider now holds a refreshed access token that differs from the issued one.
            Assert.NotEqual(issued.AccessToken, provider.GetAccessToken().AccessToken);
            // A second provider holding the old pair fails to refresh, because its refresh token
            // has already been used.
            Assert.Throws<InvalidGrantException>(() => new ExistingTokenPairAccessTokenProvider(_cloud.Config(), pair).RefreshAccessToken());
        }

        [Fact]
        public void ThreadSafeProviderFetchesOneTokenForConcurrentCallers()
        {
            using (var provider = new ThreadSafeAccessTokenProvider(_cloud.SignIn()))
            {
                // Eight async requests are made at once. All must resolve to a single access
                // token, and a later sync call returns the same one.
                var tokens = Enumerable.Range(0, 8).Select(_ => provider.GetAccessTokenAsync()).ToArray();

                Assert.Single(tokens.Select(t => t.Result.AccessToken).Distinct());
                Assert.Equal(tokens[0].Result.AccessToken, provider.GetAccessToken().AccessToken);
            }
        }

        [Fact]
        public void IssuesSignInTokensForTheSignedInUser()
        {
            var api = new SignInTokenApi(_cloud.SignIn(), _cloud.Url);

            var plain = _cloud.Server.Sts.FindSignInToken(api.GetSignInToken().Token);
            var restricted = _cloud.Server.Sts.FindSignInToken(api.GetDomainRestrictedSigninToken("library").Token);

            Assert.Equal(_cloud.UserId, plain.User.ObsaDexId);
            Assert.False(plain.DomainRestricted);
            Assert.True(restricted.DomainRestricted);
            Assert.Equal("library", restricted.Restriction);
            var clientOnly = new ClientCredentialAccessTokenProvider(_cloud.Config());
            // A client-only token has no user, so asking it for a sign-in token is rejected as
            // unauthorized.
            Assert.Throws<UnauthorizedException>(() => new SignInTokenApi(clientOnly, _cloud.Url).GetSignInToken());
        }

        [Fact]
        public void MapsTokenErrorsToTheirExceptions()
        {
            // A client limited to the default STS scope. Asking it for the trusted profile scope
            // below gives InvalidScopeException.
            _cloud.Server.Sts.AddClient("narrow", "n", ApiScopes.StsDefaultScope);
            var narrow = new AccessTokenRequestConfig("narrow", "n", _cloud.Url, null, ApiScopes.SolvofenProfileTrustedScope);
            var wrongSecret = new AccessTokenRequestConfig(Cloud.ClientId, "wrong", _cloud.Url, null, null);

            var badPassword = Assert.Throws<AuthenticationFailedException>(() => new ResourceOwnerPasswordCredentialAccessTokenProvider(_cloud.Config(), Cloud.Email, "nope").GetAccessToken());
            // The failure message names the account whose password was rejected.
            Assert.Contains(Cloud.Email, badPassword.Message);
            Assert.Throws<InvalidScopeException>(() => new ClientCredentialAccessTokenProvider(narrow).GetAccessToken());
            // A wrong client secret gives InvalidClientException even when the token acts for a
            // user.
            Assert.Throws<InvalidClientException>(() => new ClientCredentialAccessTokenProvider(wrongSecret, _cloud.UserId).GetAccessToken());
            var badGrant = Assert.Throws<AggregateException>(() => new SimpleAccessTokenProvider("no-such-code", _cloud.Config()).GetAccessTokenAsync().Wait()).InnerException;
            Assert.IsType<InvalidGrantException>(badGrant);
            // An unknown code maps to InvalidGrantException, whose message does not mention scope.
            Assert.DoesNotContain("scope", badGrant.Message);
        }
    }
}
