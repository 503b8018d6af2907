using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// Progress of one transfer, from 0 to 1, as the bytes of the file arrive.
    /// </summary>
    public class TransferProgressEventArgs : EventArgs
    {
        public TransferProgressEventArgs(string filePath, float progress, string transferId)
        {
            FilePath = filePath;
            Progress = progress;
            TransferId = transferId;
        }

        public string FilePath { get; private set; }
        public float Progress { get; private set; }
        public string TransferId { get; private set; }
    }
}
