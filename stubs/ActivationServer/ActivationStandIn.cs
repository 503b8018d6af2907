// Stand-in for the activation (licence) server, which can't be had: it answers every key check
// with Invalid (1) and every first-run notice with success, and refuses requests that lack the
// Authorization or Key header. It listens on 127.0.0.1 on a free port until disposed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ActivationServer
{
    public class ActivationStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Queue<KeyValuePair<int, string>> _faults = new Queue<KeyValuePair<int, string>>();
        private readonly List<string> _requests = new List<string>();

        public Uri BaseUri { get; private set; }

        /// <summary>
        /// Milliseconds to wait before each reply, as a slow server would.
        /// </summary>
        public int ReplyDelay { get; set; }

        /// <param name="port">0 picks a free port.</param>
        public ActivationStandIn(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUri = new Uri("http://127.0.0.1:" + port + "/");
            _listener.Prefixes.Add(BaseUri.ToString());
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Each request received so far, as "METHOD path body".
        /// </summary>
        public string[] Requests
        {
            get { lock (_requests) return _requests.ToArray(); }
        }

        /// <summary>
        /// Answers the next request with this status instead, as a failing server or a proxy in
        /// between would: a 200 carries a proxy's sign-in page, any other status an empty JSON body.
        /// </summary>
        public void FailNext(int statusCode)
        {
            lock (_faults) _faults.Enqueue(new KeyValuePair<int, string>(statusCode, statusCode == 200 ? "<html>Proxy sign-in</html>" : "{}"));
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    var context = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Closed by Dispose.
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            lock (_requests) _requests.Add(request.HttpMethod + " " + request.Url.AbsolutePath + " " + body);
            Thread.Sleep(ReplyDelay);

            KeyValuePair<int, string>? fault = null;
            lock (_faults)
            {
                if (_faults.Count > 0)
                {
                    fault = _faults.Dequeue();
                }
            }
            if (fault.HasValue)
            {
                Reply(context, fault.Value.Key, fault.Value.Value);
            }
            else if (string.IsNullOrEmpty(request.Headers["Authorization"]) || string.IsNullOrEmpty(request.Headers["Key"]))
            {
                Reply(context, 401, "{\"Message\":\"Authorization and Key headers are required\"}");
            }
            else if (request.HttpMethod != "POST")
            {
                Reply(context, 405, "{\"Message\":\"POST only\"}");
            }
            else
            {
                switch (request.Url.AbsolutePath.ToLowerInvariant())
                {
                    case "/v/1/activation/validatekey":
                        Reply(context, 200, "{\"ValidationResult\":1}");
                        break;
                    case "/v/1/activation/firstrunwithkey":
                    case "/v/1/activation/firstrunwithoutkey":
                        Reply(context, 200, "{\"Success\":true}");
                        break;
                    default:
                        Reply(context, 404, "{\"Message\":\"Not found\"}");
                        break;
                }
            }
        }

        private static void Reply(HttpListenerContext context, int statusCode, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = statusCode;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
