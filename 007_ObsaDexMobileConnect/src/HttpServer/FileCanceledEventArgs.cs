using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// A transfer the phone abandoned before it sent the whole file; the part written is deleted.
    /// </summary>
    public class FileCanceledEventArgs : EventArgs
    {
        public FileCanceledEventArgs(string filePath, string transferId)
        {
            FilePath = filePath;
            TransferId = transferId;
        }

        public string FilePath { get; private set; }
        public string TransferId { get; private set; }
    }
}
