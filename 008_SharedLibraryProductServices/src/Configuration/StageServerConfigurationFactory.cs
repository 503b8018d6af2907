/*
 * Builds a ServerConfiguration with the stage library, sign-in and storage addresses, passing on
 * the user name and password the factory was given. The parameterless constructor leaves both
 * null, and the configuration keeps them that way.
 */
namespace SharedLibrary.Product.Services.Configuration
{
    /// <summary>
    /// Makes the configuration of the stage servers.
    /// </summary>
    public class StageServerConfigurationFactory : IServerConfigurationFactory
    {
        private readonly string _username;
        private readonly string _password;

        public StageServerConfigurationFactory() : this(null, null)
        {
        }

        public StageServerConfigurationFactory(string username, string password)
        {
            _username = username;
            _password = password;
        }

        public IServerConfiguration MakeServerConfiguration()
        {
            return new ServerConfiguration(_username, _password, "https://library.stage.cloud.obsadex.com/", "https://signin.stage.obsadex.com", "https://storage.stage.cloud.obsadex.com");
        }
    }
}
