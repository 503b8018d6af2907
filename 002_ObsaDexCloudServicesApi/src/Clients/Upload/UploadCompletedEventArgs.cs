/*
 * Event data naming the file whose upload finished; only code in this assembly can construct it.
 */
using System;

namespace ObsaDex.CloudServices.Api.Clients.Upload
{
    public class UploadCompletedEventArgs : EventArgs
    {
        internal UploadCompletedEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; private set; }
    }
}
