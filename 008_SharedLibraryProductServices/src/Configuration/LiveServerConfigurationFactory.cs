/*
 * Builds a ServerConfiguration with the live library address and the SDK's ApiUrls sign-in and
 * storage addresses, passing on the stored user name and password. The parameterless constructor
 * leaves both null.
 */
using ObsaDex.CloudServices.Api;

namespace SharedLibrary.Product.Services.Configuration
{
    /// <summary>
    /// Makes the configuration of the live servers.
    /// </summary>
    public class LiveServerConfigurationFactory : IServerConfigurationFactory
    {
        private readonly string _username;
        private readonly string _password;

        public LiveServerConfigurationFactory() : this(null, null)
        {
        }

        public LiveServerConfigurationFactory(string username, string password)
        {
            _username = username;
            _password = password;
        }

        public IServerConfiguration MakeServerConfiguration()
        {
            return new ServerConfiguration(_username, _password, "https://library.cloud.obsadex.com/", ApiUrls.StsBaseUrl, ApiUrls.StorageBaseUrl);
        }
    }
}
