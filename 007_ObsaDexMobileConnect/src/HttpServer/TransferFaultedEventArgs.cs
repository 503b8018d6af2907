using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// A transfer that failed on the server's side, with the exception that ended it.
    /// </summary>
    public class TransferFaultedEventArgs : EventArgs
    {
        public TransferFaultedEventArgs(string transferId, Exception exception)
        {
            TransferId = transferId;
            Exception = exception;
        }

        public string TransferId { get; private set; }
        public Exception Exception { get; private set; }
    }
}
