/*
 * Returns a current and a minimum version number, both as integers.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IVersionProvider
    {
        int GetCurrent();

        int GetMinimum();
    }
}
