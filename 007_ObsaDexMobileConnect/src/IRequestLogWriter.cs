/*
 * Contract that writes a given string to a request log.
 */
namespace ObsaDex.MobileConnect
{
    public interface IRequestLogWriter
    {
        void Write(string dataToLog);
    }

}
