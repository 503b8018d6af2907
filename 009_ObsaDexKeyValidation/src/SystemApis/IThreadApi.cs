/*
 * Contract for pausing the calling thread for a number of milliseconds.
 */
namespace ObsaDex.KeyValidation.SystemApis
{
    public interface IThreadApi
    {
        void Sleep(int sleepTimeInMilliSeconds);
    }
}
