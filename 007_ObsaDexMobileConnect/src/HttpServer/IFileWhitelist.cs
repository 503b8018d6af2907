/*
 * Contract deciding whether a file name passes, returning true when accepted.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IFileWhitelist
    {
        bool IsValid(string fileName);
    }
}
