/*
 * Wraps a connection server so callers can start and stop it, get a QR code for connecting, change
 * the friendly name and image size limit, and receive its events. One constructor builds an
 * HttpConnectServer plus a ConnectionQRCodeProvider around that same server; the other takes both
 * ready-made. Either way, all seven server events are forwarded through matching public events
 * with the original sender and arguments, and disposing the wrapper disposes the server.
 */
using System;
using System.Drawing;
using ObsaDex.DependencyInjection;
using ObsaDex.MobileConnect.HttpServer;

namespace ObsaDex.MobileConnect
{
    public class SOLVOFENConnect : IDisposable
    {
        /// <summary>
        /// Owned by this wrapper: Dispose disposes it, even when it was passed in through the
        /// injecting constructor.
        /// </summary>
        private readonly IConnectServer _connectServer;
        /// <summary>
        /// Fixed at construction and used by every StartServer call, so a restart after StopServer
        /// listens on the same port.
        /// </summary>
        private readonly int _portToListenOn;
        private readonly IQRCodeProvider _qrCodeProvider;

        public event EventHandler<FileCompleteEventArgs> FileComplete;
        public event EventHandler<TransferProgressEventArgs> Progress;
        public event EventHandler<FileCanceledEventArgs> FileCanceled;
        public event EventHandler CodeScanned;
        public event EventHandler<ServerErrorEventArgs> ServerError;
        public event EventHandler<TransferStartedEventArgs> TransferStarted;
        public event EventHandler<TransferFaultedEventArgs> TransferFaulted;

        /// <summary>
        /// maxImageDimension defaults to 0 and goes to HttpConnectServer unchanged; the QR provider
        /// is built around the same server instance this wrapper uses.
        /// </summary>
        public SOLVOFENConnect(string applicationId, int portToListenOn, string friendlyName, int maxImageDimension = 0)
        {
            _portToListenOn = portToListenOn;
            _connectServer = new HttpConnectServer(applicationId, friendlyName, maxImageDimension);
            _qrCodeProvider = new ConnectionQRCodeProvider(_connectServer);
            RegisterEvents();
        }

        /// <summary>
        /// Uses the given server and provider as they are; the provider is optional and stays null
        /// when omitted.
        /// </summary>
        public SOLVOFENConnect(IConnectServer connectServer, int port, IQRCodeProvider qrCodeProvider = null)
        {
            _portToListenOn = port;
            _qrCodeProvider = qrCodeProvider;
            _connectServer = connectServer;
            RegisterEvents();
        }

        /// <summary>
        /// Runs once per constructor; running it again would subscribe each handler twice and raise
        /// every forwarded event twice.
        /// </summary>
        private void RegisterEvents()
        {
            _connectServer.FileComplete += ConnectServerOnFileComplete;
            _connectServer.Progress += ConnectServerOnProgress;
            _connectServer.FileCanceled += ConnectServerOnFileCanceled;
            _connectServer.CodeScanned += ConnectedServerOnCodeScanned;
            _connectServer.ServerError += ConnectServerOnServerError;
            _connectServer.TransferStarted += ConnectedServerOnTransferStarted;
            _connectServer.TransferFaulted += ConnectServerOnTransferFaulted;
        }

        /// <summary>
        /// Needs a non-null provider, so with the injecting constructor one must have been passed
        /// in.
        /// </summary>
        public Image GetQrCodeForConnection(Color qrColor)
        {
            return _qrCodeProvider.GetQRImage(qrColor);
        }

        /// <summary>
        /// Start SOLVOFENConnect. This will start to listen for incoming requests.
        /// </summary>
        public void StartServer()
        {
            // Listens on the port fixed at construction; nothing here can change it afterwards.
            _connectServer.Listen(_portToListenOn);
        }

        /// <summary>
        /// Stops SOLVOFENConnect from listening for incoming requests.
        /// </summary>
        public void StopServer()
        {
            // Only closes the server: event subscriptions remain and the server is not disposed
            // until Dispose.
            _connectServer.Close();
        }

        /// <summary>
        /// Setting the friendly name.
        /// </summary>
        public void SetFriendlyName(string expectedFriendlyName)
        {
            _connectServer.SetFriendlyName(expectedFriendlyName);
        }

        /// <summary>
        /// Max amount of pixels to return on the side of an image.
        /// </summary>
        /// <param name="maxDimension">Maximum amount of pixels on the side of an image.</param>
        public void SetMaxImageDimension(int maxDimension)
        {
            // Passed through unchanged; the wrapper checks no range, so what 0 or a negative value
            // means is up to the server.
            _connectServer.SetMaxImageDimension(maxDimension);
        }

        /// <summary>
        /// Protected virtual so a subclass can change or filter what gets forwarded.
        /// </summary>
        protected virtual void ConnectServerOnFileComplete(object sender, FileCompleteEventArgs e)
        {
            // Copying the delegate first means a subscriber removed on another thread between the
            // null check and the call cannot leave a null to invoke; every forwarder below uses
            // the same pattern.
            EventHandler<FileCompleteEventArgs> handler = FileComplete;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectServerOnProgress(object sender, TransferProgressEventArgs e)
        {
            EventHandler<TransferProgressEventArgs> handler = Progress;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectServerOnFileCanceled(object sender, FileCanceledEventArgs e)
        {
            EventHandler<FileCanceledEventArgs> handler = FileCanceled;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectedServerOnCodeScanned(object sender, EventArgs e)
        {
            // CodeScanned carries plain EventArgs, so the non-generic EventHandler is used here.
            EventHandler handler = CodeScanned;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectServerOnServerError(object sender, ServerErrorEventArgs e)
        {
            EventHandler<ServerErrorEventArgs> handler = ServerError;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectedServerOnTransferStarted(object sender, TransferStartedEventArgs e)
        {
            EventHandler<TransferStartedEventArgs> handler = TransferStarted;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        protected virtual void ConnectServerOnTransferFaulted(object sender, TransferFaultedEventArgs e)
        {
            EventHandler<TransferFaultedEventArgs> handler = TransferFaulted;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Runs the disposing path, then tells the garbage collector to skip finalization for
            // this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check keeps disposal from throwing when no server is held.
                if (_connectServer != null)
                {
                    _connectServer.Dispose();
                }
            }
        }

        #endregion
    }
}
