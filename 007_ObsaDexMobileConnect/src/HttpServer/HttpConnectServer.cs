/*
 * Runs an HttpListener on every host name at one port and serves phones on the local network.
 * Listen starts the listener and queues the first asynchronous accept; OnRequest queues the next
 * accept before handling each request, so requests keep arriving until Close. /connect raises
 * CodeScanned and answers with the friendly name. /file streams the body into a per-transfer
 * folder under the temp directory, reports start, progress, completion, cancellation or fault
 * through events, and scales oversized images down before completion. Listen should run before
 * GetConnectionData, which prints the stored port.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace ObsaDex.MobileConnect.HttpServer
{
    /// <summary>
    /// The HTTP server a phone pushes files to. GET /connect is the phone announcing that it scanned
    /// the code; POST /file?name=... carries one file as the request body, saved under the temp folder.
    /// </summary>
    public class HttpConnectServer : IConnectServer, IFileTransferListener, IServerEventListener
    {
        /// <summary>
        /// Compared against the lower-cased extension, so ".JPG" matches while ".tif" does not.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif" };
        /// <summary>
        /// Each transfer writes to its own subfolder named after its id, so two uploads with the
        /// same file name never overwrite each other.
        /// </summary>
        private static readonly string DownloadFolder = Path.Combine(Path.GetTempPath(), "ObsaDex.MobileConnect");

        private readonly string _applicationId;
        private string _friendlyName;
        /// <summary>
        /// Zero or a negative value turns image scaling off.
        /// </summary>
        private int _maxImageDimension;
        /// <summary>
        /// Stays 0 until Listen succeeds, so GetConnectionData before that prints port 0.
        /// </summary>
        private int _port;
        /// <summary>
        /// Null whenever not listening. OnRequest compares against it to tell a Close from a real
        /// failure.
        /// </summary>
        private HttpListener _listener;

        public event EventHandler<FileCompleteEventArgs> FileComplete;
        public event EventHandler<TransferProgressEventArgs> Progress;
        public event EventHandler<FileCanceledEventArgs> FileCanceled;
        public event EventHandler CodeScanned;
        public event EventHandler<ServerErrorEventArgs> ServerError;
        public event EventHandler<TransferStartedEventArgs> TransferStarted;
        public event EventHandler<TransferFaultedEventArgs> TransferFaulted;

        public HttpConnectServer(string applicationId, string friendlyName, int maxImageDimension)
        {
            _applicationId = applicationId;
            _friendlyName = friendlyName;
            _maxImageDimension = maxImageDimension;
        }

        public void Listen(int port)
        {
            try
            {
                var listener = new HttpListener();
                // The "+" prefix binds all host names. On Windows this usually needs a URL
                // reservation or administrator rights; otherwise Start throws and the catch
                // reports it as ServerError.
                listener.Prefixes.Add("http://+:" + port + "/");
                listener.Start();
                // Port and listener are stored only after Start succeeds, so a failed Listen
                // leaves both unchanged.
                _port = port;
                _listener = listener;
                // The listener travels as the async state, so OnRequest ends the accept on the
                // listener that began it even after _listener is cleared.
                listener.BeginGetContext(OnRequest, listener);
            }
            catch (Exception e)
            {
                ServerException(e);
            }
        }

        public void Close()
        {
            if (_listener != null)
            {
                // Let go first, so the listen callback that closing ends knows it was stopped.
                var listener = _listener;
                _listener = null;
                listener.Close();
            }
        }

        /// <summary>
        /// The URL of the announce request: this machine's address, the port, the app id and the friendly name.
        /// </summary>
        public string GetConnectionData()
        {
            return string.Format("http://{0}:{1}/connect?app={2}&name={3}", GetLocalAddress(), _port,
                                 Uri.EscapeDataString(_applicationId), Uri.EscapeDataString(_friendlyName));
        }

        public void SetFriendlyName(string friendlyName)
        {
            _friendlyName = friendlyName;
        }

        public void SetMaxImageDimension(int maxDimension)
        {
            _maxImageDimension = maxDimension;
        }

        public void Dispose()
        {
            Close();
        }

        private void OnRequest(IAsyncResult result)
        {
            var listener = (HttpListener)result.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                // The next accept is queued before this request is handled, so a slow upload does
                // not hold up others. Handlers can therefore run concurrently on different
                // threads.
                listener.BeginGetContext(OnRequest, listener);
            }
            catch (Exception e)
            {
                // Closing the listener ends the pending request with an exception: that is no error.
                // Close lets the listener go, so one that is still ours was not closed.
                if (_listener == listener)
                {
                    ServerException(e);
                }
                return;
            }
            try
            {
                // Routing uses the path only: the query string and HTTP method are ignored, and
                // matching is case-sensitive, so "/Connect" gets 404.
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/connect":
                        UserScannedCode();
                        Reply(context, 200, _friendlyName);
                        break;
                    case "/file":
                        ReceiveFile(context);
                        break;
                    default:
                        Reply(context, 404, "Not found");
                        break;
                }
            }
            catch (Exception e)
            {
                ServerException(e);
            }
        }

        private void ReceiveFile(HttpListenerContext context)
        {
            // The "N" format gives 32 hex digits without hyphens. The id serves as the folder
            // name, the event key and the success reply body.
            string transferId = Guid.NewGuid().ToString("N");
            // GetFileName keeps only the last path segment, so "../x.png" becomes "x.png". With no
            // name, Path.Combine drops the empty part and the body is saved as a file named by the
            // transfer id directly in the download folder.
            string fileName = Path.GetFileName(context.Request.QueryString["name"] ?? string.Empty);
            string outputPath = Path.Combine(DownloadFolder, transferId, fileName);
            // Raised before anything touches the disk, so a fault still follows a start event.
            // ContentLength64 is -1 when the request gives no length.
            TransferHasStarted(new TransferStartedEventArgs(transferId, fileName, context.Request.ContentLength64));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(outputPath));
                bool whole;
                // File.Create opens without sharing, so the stream must be closed before
                // File.Delete or ScaleDownImage touch the file.
                using (FileStream output = File.Create(outputPath))
                {
                    whole = CopyBody(context.Request, output, outputPath, transferId);
                }
                if (!whole)
                {
                    File.Delete(outputPath);
                    Canceled(outputPath, transferId);
                    // Abort drops the connection without a response, since the phone has stopped
                    // sending.
                    context.Response.Abort();
                    return;
                }
                // Scaling runs before FileComplete, so subscribers see the final file.
                ScaleDownImage(outputPath);
                FileWrittenTo(outputPath, transferId);
                Reply(context, 200, transferId);
            }
            catch (Exception e)
            {
                TransferWasFaulted(new TransferFaultedEventArgs(transferId, e));
                Reply(context, 500, e.Message);
            }
        }

        /// <summary>
        /// False when the phone stops sending before the length it announced.
        /// </summary>
        private bool CopyBody(HttpListenerRequest request, Stream output, string outputPath, string transferId)
        {
            // -1 when no Content-Length was sent.
            long length = request.ContentLength64;
            long received = 0;
            var buffer = new byte[81920];
            while (true)
            {
                int read;
                try
                {
                    read = request.InputStream.Read(buffer, 0, buffer.Length);
                }
                catch (Exception e) when (e is IOException || e is HttpListenerException)
                {
                    // Only read failures count as a canceled transfer. A write failure on the
                    // output propagates to ReceiveFile's fault path.
                    return false;
                }
                if (read == 0)
                {
                    // End of stream: with an unknown length, any amount counts as whole; otherwise
                    // the counts must match. An announced 1000 bytes with only 600 received
                    // returns false, and the file is deleted.
                    return length < 0 || received == length;
                }
                output.Write(buffer, 0, read);
                received += read;
                // Progress is skipped for unknown or zero length, avoiding division by zero.
                // Handlers run synchronously here, so a slow handler slows the upload; 40960 of
                // 163840 bytes reports 0.25.
                if (length > 0)
                {
                    SetProgress(outputPath, (float)received / length, transferId);
                }
            }
        }

        private void ScaleDownImage(string path)
        {
            if (_maxImageDimension <= 0 || !ImageExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
            {
                return;
            }
            Bitmap scaled;
            ImageFormat format;
            using (Image image = Image.FromFile(path))
            {
                // Scales by the longer side: 4000x3000 with a maximum of 1600 gives 0.4, hence
                // 1600x1200. A scale of 1 or more means the image already fits and the file is
                // left untouched.
                float scale = (float)_maxImageDimension / Math.Max(image.Width, image.Height);
                if (scale >= 1)
                {
                    return;
                }
                // The original format is kept, so a PNG is saved back as PNG rather than in the
                // Bitmap default.
                format = image.RawFormat;
                // Math.Max stops thin images from collapsing to zero: 5000x2 at scale 0.2 becomes
                // 1000x1 instead of 1000x0.
                scaled = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
            }
            // The scaled bitmap is saved only after the source image is disposed, because
            // Image.FromFile keeps the file locked until then.
            using (scaled)
            {
                scaled.Save(path, format);
            }
        }

        private static void Reply(HttpListenerContext context, int statusCode, string text)
        {
            // Content length is set before writing and Close sends the response, so every reply is
            // one complete UTF-8 body.
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string GetLocalAddress()
        {
            // Takes the first IPv4, non-loopback address in interface enumeration order, whatever
            // the interface's state.
            IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                                                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                                                .Select(a => a.Address)
                                                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
            // With no such address, the loopback address is returned, and on a phone that address
            // points back to the phone itself.
            return (address ?? IPAddress.Loopback).ToString();
        }

        /// <summary>
        /// This and the raisers below use ?.Invoke, so with no subscribers they do nothing; the
        /// handlers run on the request's thread.
        /// </summary>
        public void SetProgress(string outputPath, float progress, string transferId)
        {
            Progress?.Invoke(this, new TransferProgressEventArgs(outputPath, progress, transferId));
        }

        public void FileWrittenTo(string path, string transferId)
        {
            FileComplete?.Invoke(this, new FileCompleteEventArgs(path, transferId));
        }

        public void Canceled(string path, string transferId)
        {
            FileCanceled?.Invoke(this, new FileCanceledEventArgs(path, transferId));
        }

        public void TransferHasStarted(TransferStartedEventArgs eventArgs)
        {
            TransferStarted?.Invoke(this, eventArgs);
        }

        public void TransferWasFaulted(TransferFaultedEventArgs eventArgs)
        {
            TransferFaulted?.Invoke(this, eventArgs);
        }

        public void UserScannedCode()
        {
            CodeScanned?.Invoke(this, EventArgs.Empty);
        }

        public void ServerException(Exception exception)
        {
            ServerError?.Invoke(this, new ServerErrorEventArgs(exception));
        }
    }
}
