/*
 * Disposable logger contract: Start and Stop bracket calls that log string data.
 */
using System;

namespace ObsaDex.MobileConnect
{
    public interface ILoggingAgent : IDisposable
    {
        void Start();
        void Stop();
        void Log(string data);
    }
}
