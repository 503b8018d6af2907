/*
 * Declares read-only server settings: client credentials, scope, user sign-in, and the API, STS,
 * storage and redirect URLs. It also declares a factory that produces them.
 */
namespace SharedLibrary.Product.Services.Configuration
{
    public interface IServerConfiguration
    {
        string ClientId { get; }
        string ClientSecret { get; }
        string Scope { get; }
        string Username { get; }
        string Password { get; }

        string ApiBaseUrl { get; }
        string StsBaseUrl { get; }
        string StorageBaseUrl { get; }
        string RedirectUrl { get; }
    }

    public interface IServerConfigurationFactory
    {
        IServerConfiguration MakeServerConfiguration();
    }
}
