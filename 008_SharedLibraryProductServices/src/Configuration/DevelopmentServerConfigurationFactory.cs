/*
 * Builds a ServerConfiguration with the development library, sign-in and storage addresses,
 * passing on the user name and password the factory was given. The parameterless constructor
 * leaves both null, and the configuration keeps them that way.
 */
namespace SharedLibrary.Product.Services.Configuration
{
    /// <summary>
    /// Makes the configuration of the development servers.
    /// </summary>
    public class DevelopmentServerConfigurationFactory : IServerConfigurationFactory
    {
        private readonly string _username;
        private readonly string _password;

        public DevelopmentServerConfigurationFactory() : this(null, null)
        {
        }

        public DevelopmentServerConfigurationFactory(string username, string password)
        {
            _username = username;
            _password = password;
        }

        public IServerConfiguration MakeServerConfiguration()
        {
            return new ServerConfiguration(_username, _password, "https://library.dev.cloud.obsadex.com/", "https://signin.dev.obsadex.com", "https://storage.dev.cloud.obsadex.com");
        }
    }
}
