using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// A phone began to send a file of FileSize bytes (-1 when it gave no length).
    /// </summary>
    public class TransferStartedEventArgs : EventArgs
    {
        public TransferStartedEventArgs(string transferId, string fileName, long fileSize)
        {
            TransferId = transferId;
            FileName = fileName;
            FileSize = fileSize;
        }

        public string TransferId { get; private set; }
        public string FileName { get; private set; }
        public long FileSize { get; private set; }
    }
}
