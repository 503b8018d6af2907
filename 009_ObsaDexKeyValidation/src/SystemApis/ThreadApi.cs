/*
 * Implements IThreadApi by blocking the current thread with Thread.Sleep.
 */
using System.Threading;

namespace ObsaDex.KeyValidation.SystemApis
{
    public class ThreadApi : IThreadApi
    {
        public void Sleep(int sleepTimeInMilliSeconds)
        {
            Thread.Sleep(sleepTimeInMilliSeconds);
        }
    }
}
