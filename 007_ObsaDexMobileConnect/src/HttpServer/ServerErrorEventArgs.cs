using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// An exception the server met outside a transfer, such as a port it cannot listen on.
    /// </summary>
    public class ServerErrorEventArgs : EventArgs
    {
        public ServerErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
