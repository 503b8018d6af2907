/*
 * Contract deciding whether a signature string is valid for a given request timestamp.
 */
namespace ObsaDex.MobileConnect.HttpServer
{
    public interface ICallSignature
    {
        bool IsValid(string signature, string requestTimestamp);
    }
}
