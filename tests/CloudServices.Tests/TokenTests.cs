using System;
using System.Threading.Tasks;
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
        public void IssuesSignInTokensForTheSignedInUser()
        {
            var api = new SignInTokenApi(_cloud.SignIn(), _cloud.Url);

            var plain = api.GetSignInToken();
            var restricted = api.GetDomainRestrictedSigninToken("library");

            Assert.True(plain.Expiration > DateTime.Now);
            Assert.Equal(_cloud.UserId, _cloud.Server.Sts.FindSignInToken(plain.Token).User.ObsaDexId);
            Assert.False(_cloud.Server.Sts.FindSignInToken(plain.Token).DomainRestricted);
            Assert.Equal("library", _cloud.Server.Sts.FindSignInToken(restricted.Token).Restriction);
            Assert.True(_cloud.Server.Sts.FindSignInToken(restricted.Token).DomainRestricted);
            var clientOnly = new ClientCredentialAccessTokenProvider(_cloud.Config());
            Assert.Throws<UnauthorizedException>(() => new SignInTokenApi(clientOnly, _cloud.Url).GetSignInToken());
        }
    }
}
