using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// The file a phone sent, saved in full (and scaled down when it is an image over the maximum dimension).
    /// </summary>
    public class FileCompleteEventArgs : EventArgs
    {
        public FileCompleteEventArgs(string filePath, string transferId)
        {
            FilePath = filePath;
            TransferId = transferId;
        }

        public string FilePath { get; private set; }
        public string TransferId { get; private set; }
    }
}
