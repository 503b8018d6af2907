/*
 * Supplies server details: a settable friendly name and maximum image dimension, plus host name,
 * platform, service id, supported applications and application id.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IServerInfoProvider
    {
        string FriendlyName { get; set; }
        int MaxImageDimension { get; set; }

        string GetHostName();

        string GetPlatform();

        string GetServiceId();

        string[] GetSupportedApplications();

        string GetApplicationId();
    }
}
