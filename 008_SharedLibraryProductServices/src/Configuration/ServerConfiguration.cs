using ObsaDex.CloudServices.Api;

namespace SharedLibrary.Product.Services.Configuration
{
    /// <summary>
    /// One server's endpoints, with the product's client credentials and, for the password grant,
    /// the user's name and password (null when the user's token is handed in instead).
    /// </summary>
    public class ServerConfiguration : IServerConfiguration
    {
        /// <summary>
        /// The library service's OAuth scope, asked for beside the default one.
        /// </summary>
        public const string LibraryScope = "solvofen.library.apiaccess";

        public ServerConfiguration(string username, string password, string apiBaseUrl, string stsBaseUrl, string storageBaseUrl)
        {
            ClientId = "selnozo.studio";
            ClientSecret = null;
            Scope = ApiScopes.StsDefaultScope + " " + LibraryScope;
            RedirectUrl = "urn:ietf:wg:oauth:2.0:oob";
            Username = username;
            Password = password;
            ApiBaseUrl = apiBaseUrl;
            StsBaseUrl = stsBaseUrl;
            StorageBaseUrl = storageBaseUrl;
        }

        public string ClientId { get; private set; }
        public string ClientSecret { get; private set; }
        public string Scope { get; private set; }
        public string Username { get; private set; }
        public string Password { get; private set; }

        public string ApiBaseUrl { get; private set; }
        public string StsBaseUrl { get; private set; }
        public string StorageBaseUrl { get; private set; }
        public string RedirectUrl { get; private set; }
    }
}
