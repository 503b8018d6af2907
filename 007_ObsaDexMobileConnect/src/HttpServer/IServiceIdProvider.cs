/*
 * Contract returning a service id string for a given application id.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IServiceIdProvider
    {
        string GetServiceId(string applicationId);
    }
}
