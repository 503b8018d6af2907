/*
 * Contract for a disposable server that listens on a port, can be closed, returns its connection
 * data as a string, and takes a friendly name and maximum image dimension. It raises events for
 * completed, progressing, canceled, started and faulted transfers, code scans and server errors.
 */
using System;

namespace ObsaDex.MobileConnect.HttpServer
{
    public interface IConnectServer : IDisposable
    {
        void Listen(int port);
        void Close();
        string GetConnectionData();
        void SetFriendlyName(string friendlyName);
        void SetMaxImageDimension(int maxDimension);
        event EventHandler<FileCompleteEventArgs> FileComplete;
        event EventHandler<TransferProgressEventArgs> Progress;
        event EventHandler<FileCanceledEventArgs> FileCanceled;
        event EventHandler CodeScanned;
        event EventHandler<ServerErrorEventArgs> ServerError;
        event EventHandler<TransferStartedEventArgs> TransferStarted;
        event EventHandler<TransferFaultedEventArgs> TransferFaulted;
    }
}
