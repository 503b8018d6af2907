/*
 * Plays a phone against SOLVOFENConnect: it decodes the QR code the object draws, sends HTTP
 * requests to its server on a loopback port, and writes raw TCP to imitate a cut-off upload. Each
 * test instance picks a port by briefly binding to port 0, and creates the connection inside using
 * so its server is shut down at the end. Events are gathered into locals, lists or
 * ManualResetEventSlim, and the HTTP helpers block on Result. ZXing decodes the QR bitmap into a
 * URI whose host, port and query carry the connection details.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using ObsaDex.MobileConnect;
using ObsaDex.MobileConnect.HttpServer;
using Xunit;
using ZXing;

namespace MobileConnect.Tests
{
    /// <summary>
    /// Each test plays the phone against a SOLVOFENConnect listening on a free port, over 127.0.0.1.
    /// </summary>
    public class MobileConnectTests
    {
        /// <summary>
        /// Upper bound for waiting on events raised off the test thread.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly HttpClient _phone = new HttpClient();
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own port.
        /// </summary>
        private readonly int _port = FreePort();

        [Fact]
        public void StartServerListensAndStopServerClosesThePort()
        {
            using (var connect = new SOLVOFENConnect("app-1", _port, "Studio"))
            {
                var errors = 0;
                connect.ServerError += (s, e) => errors++;
                connect.StartServer();
                // NotFound for the root path only shows that the server answers HTTP on the port.
                Assert.Equal(HttpStatusCode.NotFound, Get("/").StatusCode);
                connect.StopServer();
                // A TCP connect fails after StopServer, which shows the port was released; the
                // next StartServer must bind it again.
                Assert.ThrowsAny<SocketException>(() => new TcpClient("127.0.0.1", _port).Dispose());
                connect.StartServer();
                Assert.Equal(HttpStatusCode.NotFound, Get("/").StatusCode);
                // Neither start raised ServerError, so restarting on the same port counts as a
                // normal start.
                Assert.Equal(0, errors);
            }
        }

        [Fact]
        public void QrCodeCarriesAddressPortAppIdAndFriendlyName()
        {
            using (var connect = new SOLVOFENConnect("app-1", _port, "Studio PC"))
            {
                connect.StartServer();
                // The decoded URI's host must be one of this machine's addresses, its port the
                // server port, and its query must carry app and name.
                Uri data = ReadQrCode(connect, Color.DarkBlue);
                Assert.Contains(data.Host, LocalAddresses());
                Assert.Equal(_port, data.Port);
                Assert.Equal("app-1", HttpUtility.ParseQueryString(data.Query)["app"]);
                Assert.Equal("Studio PC", HttpUtility.ParseQueryString(data.Query)["name"]);

                // The ampersand and space must be escaped in the query so ParseQueryString returns
                // the name intact.
                connect.SetFriendlyName("Laptop & Co");
                Assert.Equal("Laptop & Co", HttpUtility.ParseQueryString(ReadQrCode(connect, Color.Black).Query)["name"]);
            }
        }

        [Fact]
        public async Task PhoneThatScannedTheCodeAnnouncesItself()
        {
            using (var connect = new SOLVOFENConnect("app-1", _port, "Studio"))
            {
                var scanned = new ManualResetEventSlim();
                connect.CodeScanned += (s, e) => scanned.Set();
                connect.StartServer();
                Uri data = ReadQrCode(connect, Color.Black);

                // The phone requests the QR code's path and query, and the reply body is the
                // friendly name.
                HttpResponseMessage reply = Get(data.PathAndQuery);

                // CodeScanned may be raised on another thread, so the test waits on the event
                // instead of checking a flag.
                Assert.True(scanned.Wait(Wait));
                Assert.Equal("Studio", await reply.Content.ReadAsStringAsync());
            }
        }

        [Fact]
        public void SentFileIsReportedAndSavedAndImagesAreScaledDown()
        {
            using (var connect = new SOLVOFENConnect("app-1", _port, "Studio"))
            {
                var seen = new List<string>();
                var progress = new List<float>();
                string saved = null;
                connect.TransferStarted += (s, e) => seen.Add("started " + e.FileName + " " + e.FileSize);
                connect.Progress += (s, e) => progress.Add(e.Progress);
                connect.FileComplete += (s, e) => { seen.Add("complete"); saved = e.FilePath; };
                connect.StartServer();
                // With a limit of 100, the 400 by 200 PNG is expected to shrink to 100 by 50: the
                // longer side is capped and the aspect ratio kept.
                connect.SetMaxImageDimension(100);
                byte[] png = Png(400, 200);

                HttpResponseMessage reply = Post("/file?name=photo.png", png);

                Assert.Equal(HttpStatusCode.OK, reply.StatusCode);
                // TransferStarted reports the name from the query and the body's byte count, and
                // FileComplete follows once.
                Assert.Equal(new[] { "started photo.png " + png.Length, "complete" }, seen);
                // The last progress value is 1, the whole file.
                Assert.Equal(1f, progress.Last());
                using (var image = Image.FromFile(saved))
                {
                    Assert.Equal(new Size(100, 50), image.Size);
                }

                byte[] text = Encoding.UTF8.GetBytes("not an image");
                // A body that is not an image is saved unchanged; the FileComplete handler has
                // already moved saved to this second file.
                Post("/file?name=notes.txt", text);
                Assert.Equal(text, File.ReadAllBytes(saved));
            }
        }

        [Fact]
        public void AbandonedTransferIsCanceledBrokenOneFaultedAndBusyPortAServerError()
        {
            using (var connect = new SOLVOFENConnect("app-1", _port, "Studio", 100))
            {
                var canceled = new ManualResetEventSlim();
                string partPath = null;
                TransferFaultedEventArgs faulted = null;
                connect.FileCanceled += (s, e) => { partPath = e.FilePath; canceled.Set(); };
                connect.TransferFaulted += (s, e) => faulted = e;
                connect.StartServer();

                using (var phone = new TcpClient("127.0.0.1", _port))
                {
                    // The head promises 1000 body bytes but sends 10, and the connection is closed
                    // after 200 ms. The server must then raise FileCanceled and delete the partial
                    // file.
                    byte[] head = Encoding.ASCII.GetBytes("POST /file?name=clip.mp4 HTTP/1.1\r\nHost: 127.0.0.1\r\nContent-Length: 1000\r\n\r\n0123456789");
                    phone.GetStream().Write(head, 0, head.Length);
                    Thread.Sleep(200);
                }
                Assert.True(canceled.Wait(Wait));
                Assert.False(File.Exists(partPath));

                // Three bytes under a .jpg name make the transfer fail: the reply is 500 and
                // TransferFaulted carries the exception.
                Assert.Equal(HttpStatusCode.InternalServerError, Post("/file?name=broken.jpg", new byte[] { 1, 2, 3 }).StatusCode);
                Assert.NotNull(faulted.Exception);
            }

            // A listener on every address holds the port, so StartServer cannot bind; the failure
            // is expected through ServerError, not as a thrown exception.
            var busy = new TcpListener(IPAddress.Any, _port);
            busy.Start();
            try
            {
                using (var connect = new SOLVOFENConnect("app-1", _port, "Studio"))
                {
                    ServerErrorEventArgs error = null;
                    connect.ServerError += (s, e) => error = e;
                    connect.StartServer();
                    Assert.NotNull(error);
                }
            }
            finally
            {
                // In finally, so the port is released even when an assertion fails.
                busy.Stop();
            }
        }

        private HttpResponseMessage Get(string path)
        {
            // Blocks on Result because these tests run synchronously.
            return _phone.GetAsync("http://127.0.0.1:" + _port + path).Result;
        }

        private HttpResponseMessage Post(string path, byte[] body)
        {
            return _phone.PostAsync("http://127.0.0.1:" + _port + path, new ByteArrayContent(body)).Result;
        }

        private static Uri ReadQrCode(SOLVOFENConnect connect, Color color)
        {
            using (var image = (Bitmap)connect.GetQrCodeForConnection(color))
            {
                // The top-left finder pattern starts after a quiet zone of four 10-pixel modules.
                Assert.Equal(color.ToArgb(), image.GetPixel(45, 45).ToArgb());
                // Decode returns null for an unreadable image, which would fail the test with a
                // NullReferenceException.
                return new Uri(new BarcodeReader().Decode(image).Text);
            }
        }

        private static string[] LocalAddresses()
        {
            // Collects every unicast address of every interface as a string, to compare with the
            // QR host.
            return NetworkInterface.GetAllNetworkInterfaces()
                                   .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                                   .Select(a => a.Address.ToString())
                                   .ToArray();
        }

        private static byte[] Png(int width, int height)
        {
            // Only the size matters; the pixels are left as a new bitmap has them.
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port, which is read back and released for the
            // test to bind.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
