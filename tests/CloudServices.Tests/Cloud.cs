/*
 * Starts an in-process cloud server for each instance, registers one client and one user with its
 * token service, and keeps the user's id. It then gives tests token request configs,
 * password-grant token providers and a helper that uploads text. Each test class creates one in a
 * field and disposes it, which disposes the server.
 */
using System;
using System.IO;
using System.Text;
using ObsaDex.CloudServices.Api.Clients.Upload;
using ObsaDex.CloudServices.Api.OAuth;

namespace CloudServices.Tests
{
    /// <summary>
    /// A started stand-in with one client and one user, and a signed-in token provider for them.
    /// </summary>
    public sealed class Cloud : IDisposable
    {
        public const string ClientId = "selnozo-studio";
        public const string ClientSecret = "s3cret";
        public const string Email = "ann@example.com";
        public const string Password = "pa55";

        public readonly CloudServer.CloudServer Server = new CloudServer.CloudServer();
        public readonly string UserId;

        public Cloud()
        {
            // The server is started before the client and the user are registered with its token
            // service.
            Server.Start();
            Server.Sts.AddClient(ClientId, ClientSecret);
            UserId = Server.Sts.AddUser(Email, Password, "Ann");
        }

        public string Url { get { return Server.BaseUrl; } }

        public AccessTokenRequestConfig Config(string scope = null)
        {
            // A null scope is passed through unchanged. Token tests pass ApiScopes values to ask
            // for other scopes. The redirect URI matches the one given when an authorization code
            // is issued.
            return new AccessTokenRequestConfig(ClientId, ClientSecret, Url, new Uri("http://localhost/done"), scope);
        }

        public IOauth2AccessTokenProvider SignIn()
        {
            // Each call builds a new provider that signs in with the password grant as the
            // registered user.
            return new ResourceOwnerPasswordCredentialAccessTokenProvider(Config(), Email, Password);
        }

        /// <returns>the id of a complete stored file holding the text</returns>
        public string Store(string text)
        {
            // Signs in anew and uploads the UTF-8 bytes of the text under the fixed name clip.mp4.
            return new StorageClient(SignIn(), Url).Upload(new MemoryStream(Encoding.UTF8.GetBytes(text)), "clip.mp4").Id;
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
