// Stand-in for the cloud services, which can't be had: the sign-in/token service, storage, file
// metadata, presentation, asset, profile, assessment and library services, on one HttpListener at
// 127.0.0.1 on a free port. Each service keeps what it is sent (tokens it issues and checks as
// Bearer tokens, stored chunks and files, shares, assets, profiles, destinations, publishes...).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CloudServer
{
    public class CloudServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Queue<int> _faults = new Queue<int>();
        private readonly List<Func<Exchange, bool>> _handlers = new List<Func<Exchange, bool>>();
        private Thread _thread;

        public CloudServer()
        {
            Sts = new TokenService();
            Storage = new StorageService(this);
            Library = new LibraryService(this);
            Assets = new AssetService(this);
            Metadata = new MetadataService(this);
            Presentation = new PresentationService(this);
            Profiles = new ProfileService(this);
            Assessments = new AssessmentService(this);
            _handlers.Add(Sts.Handle);
            _handlers.Add(Storage.Handle);
            _handlers.Add(Library.Handle);
            _handlers.Add(Assets.Handle);
            _handlers.Add(Metadata.Handle);
            _handlers.Add(Presentation.Handle);
            _handlers.Add(Profiles.Handle);
            _handlers.Add(Assessments.Handle);
        }

        /// <summary>
        /// The one address of every service, with a trailing slash, e.g. http://127.0.0.1:4711/.
        /// </summary>
        public string BaseUrl { get; private set; }

        public TokenService Sts { get; private set; }
        public StorageService Storage { get; private set; }
        public LibraryService Library { get; private set; }
        public AssetService Assets { get; private set; }
        public MetadataService Metadata { get; private set; }
        public PresentationService Presentation { get; private set; }
        public ProfileService Profiles { get; private set; }
        public AssessmentService Assessments { get; private set; }

        /// <param name="port">0 picks a free port.</param>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            if (_listener.IsListening)
            {
                _listener.Stop();
            }
        }

        public void Dispose()
        {
            Stop();
            _listener.Close();
        }

        /// <summary>
        /// The next request, whatever it asks, is answered with this status and an error message,
        /// as a failing service would.
        /// </summary>
        public void FailNext(int status)
        {
            lock (_faults) _faults.Enqueue(status);
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                var exchange = new Exchange(context);
                int fault = 0;
                lock (_faults)
                {
                    if (_faults.Count > 0) fault = _faults.Dequeue();
                }
                if (fault != 0)
                {
                    exchange.Error(fault, "The service failed.");
                    return;
                }
                foreach (var handler in _handlers)
                {
                    if (handler(exchange)) return;
                }
                exchange.Error(404, "No such resource: " + context.Request.Url.AbsolutePath);
            }
            catch (Exception ex)
            {
                try
                {
                    Exchange.Reply(context.Response, 500, new { message = ex.Message });
                }
                catch (Exception)
                {
                    // The client is gone.
                }
            }
        }

        /// <summary>
        /// The signed-in user or client of a request to a service that needs a token; null after a
        /// 401 reply has been sent.
        /// </summary>
        internal TokenService.Grant Authorize(Exchange exchange)
        {
            var grant = Sts.FindGrant(exchange.BearerToken);
            if (grant == null)
            {
                exchange.Error(401, "The access token is missing, unknown or expired.");
            }
            return grant;
        }
    }
}
