// Stand-in for Google's servers, which can't be had: the sign-in page (it grants at once and sends
// the browser back with a code), the token endpoint (code and refresh grants), userinfo, Drive v2
// (about, files list/get/insert, permissions, resumable upload, download), YouTube v3 (resumable
// video upload, categories) and the YouTube caption and user feeds. It keeps what it is sent
// (codes, tokens, files with their bytes, permissions, videos, captions) and answers from that.
// It listens on 127.0.0.1 on a free port until disposed.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace GoogleServer
{
    public class GoogleStandIn : IDisposable
    {
        private const string FolderType = "application/vnd.google-apps.folder";

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Codes are kept until their first exchange and never expire by time, whereas Google's
        /// authorization codes are short-lived.
        /// </summary>
        private readonly Dictionary<string, NameValueCollection> _codes = new Dictionary<string, NameValueCollection>();
        private readonly HashSet<string> _refreshTokens = new HashSet<string>();
        private readonly Dictionary<string, DateTime> _accessTokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, JObject> _uploads = new Dictionary<string, JObject>();
        private readonly Dictionary<string, MemoryStream> _uploadData = new Dictionary<string, MemoryStream>();
        private readonly Dictionary<string, string> _captions = new Dictionary<string, string>();

        public Uri BaseUri { get; private set; }

        public string UserName = "Test User";
        public string Email = "test.user@example.com";
        public long QuotaBytesTotal = 10 * 1024 * 1024;
        public bool HasYouTubeChannel = true;

        /// <summary>
        /// While set, making a Drive file or folder answers 500, as when Drive's back end fails.
        /// </summary>
        public bool FailFileInserts;

        /// <summary>
        /// Files in one page of a listing; the rest follow by nextPageToken.
        /// </summary>
        public int PageSize = 100;

        /// <summary>
        /// The account's Drive files and folders as served, in the order they were made.
        /// </summary>
        public readonly List<JObject> Files = new List<JObject>();
        public readonly Dictionary<string, byte[]> FileContents = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, List<JObject>> Permissions = new Dictionary<string, List<JObject>>();
        public readonly List<JObject> Videos = new List<JObject>();
        public readonly Dictionary<string, byte[]> VideoContents = new Dictionary<string, byte[]>();

        /// <summary>
        /// Every access token issued, oldest first.
        /// </summary>
        public readonly List<string> IssuedAccessTokens = new List<string>();

        /// <summary>
        /// The YouTube categories of every region: id, title, whether a video may be filed under it.
        /// </summary>
        public readonly List<Tuple<string, string, bool>> Categories = new List<Tuple<string, string, bool>>
        {
            Tuple.Create("1", "Film & Animation", true),
            Tuple.Create("22", "People & Blogs", true),
            Tuple.Create("27", "Education", true),
            Tuple.Create("30", "Movies", false),
        };

        public GoogleStandIn()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUri = new Uri("http://127.0.0.1:" + port + "/");
            _listener.Prefixes.Add(BaseUri.ToString());
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The caption text posted for a video, or null.
        /// </summary>
        public string CaptionOf(string videoId)
        {
            lock (this)
            {
                string text;
                return _captions.TryGetValue(videoId, out text) ? text : null;
            }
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
            byte[] body;
            using (var buffer = new MemoryStream())
            {
                // The Google client sends its JSON bodies gzipped.
                bool gzipped = request.Headers["Content-Encoding"] == "gzip";
                (gzipped ? new GZipStream(request.InputStream, CompressionMode.Decompress) : request.InputStream).CopyTo(buffer);
                body = buffer.ToArray();
            }
            string path = request.Url.AbsolutePath;
            // A route names the resource id {id}, as in "GET /drive/v2/files/{id}/permissions".
            var idPath = Regex.Match(path, "^/(drive/v2/files|upload/session|feeds/api/videos)/([^/]+)");
            string id = idPath.Success ? idPath.Groups[2].Value : null;
            string route = request.HttpMethod + " " + (idPath.Success ? "/" + idPath.Groups[1].Value + "/{id}" + path.Substring(idPath.Length) : path);
            try
            {
                lock (this)
                {
                    if (route == "GET /auth")
                    {
                        SignIn(context);
                        return;
                    }
                    if (route == "POST /token")
                    {
                        IssueToken(context, HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
                        return;
                    }
                    string bearer = (request.Headers["Authorization"] ?? string.Empty).Replace("Bearer ", string.Empty);
                    DateTime expiry;
                    // Any unexpired token is accepted on every route. Google also checks the
                    // token's granted scopes and refuses calls outside them; this stub does not.
                    if (!_accessTokens.TryGetValue(bearer, out expiry) || expiry < DateTime.UtcNow)
                    {
                        Reply(context, 401, Error(401, "Invalid Credentials"));
                        return;
                    }
                    Route(context, route, id, body);
                }
            }
            catch (Exception e)
            {
                Reply(context, 400, Error(400, e.Message));
            }
        }

        private void Route(HttpListenerContext context, string route, string id, byte[] body)
        {
            var query = context.Request.QueryString;
            switch (route)
            {
                case "GET /oauth2/v3/userinfo":
                    // sub is always "1" here, whereas Google gives each account its own id.
                    Reply(context, 200, new JObject { ["sub"] = "1", ["email"] = Email, ["email_verified"] = true });
                    break;
                case "GET /drive/v2/about":
                    long used = FileContents.Values.Sum(b => (long)b.Length);
                    Reply(context, 200, new JObject { ["name"] = UserName, ["quotaBytesTotal"] = QuotaBytesTotal, ["quotaBytesUsed"] = used });
                    break;
                case "GET /drive/v2/files":
                    var items = Files.Where(f => Matches(f, query["q"])).ToList();
                    int start = int.Parse(query["pageToken"] ?? "0");
                    var page = new JObject { ["items"] = new JArray(items.Skip(start).Take(PageSize)) };
                    if (start + PageSize < items.Count)
                    {
                        page["nextPageToken"] = (start + PageSize).ToString();
                    }
                    Reply(context, 200, Partial(page, query["fields"]));
                    break;
                case "POST /drive/v2/files":
                    if (FailFileInserts)
                        Reply(context, 500, Error(500, "Backend Error"));
                    else
                        Reply(context, 200, CreateFile(JObject.Parse(Encoding.UTF8.GetString(body)), null));
                    break;
                case "GET /drive/v2/files/{id}":
                    JObject file = FindFile(id);
                    if (file == null)
                    {
                        Reply(context, 404, Error(404, "File not found: " + id));
                    }
                    else if ((query["alt"] ?? string.Empty).Contains("media"))
                    {
                        ReplyBytes(context, FileContents[id]);
                    }
                    else
                    {
                        Reply(context, 200, file);
                    }
                    break;
                case "GET /drive/v2/files/{id}/permissions":
                case "POST /drive/v2/files/{id}/permissions":
                    if (FindFile(id) == null)
                    {
                        Reply(context, 404, Error(404, "File not found: " + id));
                    }
                    else if (context.Request.HttpMethod == "GET")
                    {
                        Reply(context, 200, new JObject { ["items"] = new JArray(Permissions[id]) });
                    }
                    else
                    {
                        var permission = JObject.Parse(Encoding.UTF8.GetString(body));
                        permission["id"] = NewId();
                        Permissions[id].Add(permission);
                        Reply(context, 200, permission);
                    }
                    break;
                case "POST /upload/drive/v2/files":
                case "POST /upload/youtube/v3/videos":
                    StartUpload(context, route, body);
                    break;
                case "PUT /upload/session/{id}":
                    TakeChunk(context, id, body);
                    break;
                case "GET /youtube/v3/videoCategories":
                    var categories = Categories.Select(c => new JObject
                    {
                        ["id"] = c.Item1,
                        ["snippet"] = new JObject { ["title"] = c.Item2, ["assignable"] = c.Item3 }
                    });
                    Reply(context, 200, new JObject { ["items"] = new JArray(categories) });
                    break;
                case "POST /feeds/api/videos/{id}/captions/":
                    if (!Videos.Any(v => (string)v["id"] == id))
                    {
                        Reply(context, 404, Error(404, "Video not found: " + id));
                        break;
                    }
                    _captions[id] = Encoding.UTF8.GetString(body);
                    ReplyText(context, 201, "<entry xmlns='http://www.w3.org/2005/Atom'><id>" + id + "</id></entry>");
                    break;
                case "GET /feeds/api/users/default":
                    ReplyText(context, 200, "<entry xmlns='http://www.w3.org/2005/Atom' xmlns:yt='http://gdata.youtube.com/schemas/2007'><author><name>"
                        + UserName + "</name></author>" + (HasYouTubeChannel ? "<yt:username>" + UserName + "</yt:username>" : "<yt:incomplete/>") + "</entry>");
                    break;
                default:
                    Reply(context, 404, Error(404, "Not found: " + route));
                    break;
            }
        }

        // The consent page: grants at once and sends the browser to redirect_uri with a new code.
        private void SignIn(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            if (query["response_type"] != "code" || string.IsNullOrEmpty(query["client_id"]) || string.IsNullOrEmpty(query["redirect_uri"]))
            {
                throw new ArgumentException("response_type=code, client_id and redirect_uri are required");
            }
            string code = NewId();
            _codes[code] = query;
            // Google sends the request's state parameter back with the code; this redirect drops
            // it.
            context.Response.Redirect(query["redirect_uri"] + "?code=" + code + "&scope=" + Uri.EscapeDataString(query["scope"] ?? string.Empty));
            context.Response.Close();
        }

        private void IssueToken(HttpListenerContext context, NameValueCollection form)
        {
            string refreshToken = form["refresh_token"];
            NameValueCollection grant;
            // client_secret is never checked, and the refresh branch ignores client_id, whereas
            // Google answers invalid_client to a wrong secret.
            if (form["grant_type"] == "authorization_code" && _codes.TryGetValue(form["code"] ?? string.Empty, out grant)
                && grant["redirect_uri"] == form["redirect_uri"] && grant["client_id"] == form["client_id"])
            {
                _codes.Remove(form["code"]);
                refreshToken = NewId();
                _refreshTokens.Add(refreshToken);
            }
            else if (form["grant_type"] != "refresh_token" || !_refreshTokens.Contains(refreshToken ?? string.Empty))
            {
                Reply(context, 400, new JObject { ["error"] = "invalid_grant", ["error_description"] = "Bad code or refresh token." });
                return;
            }
            string accessToken = NewId();
            _accessTokens[accessToken] = DateTime.UtcNow.AddHours(1);
            IssuedAccessTokens.Add(accessToken);
            var answer = new JObject { ["access_token"] = accessToken, ["token_type"] = "Bearer", ["expires_in"] = 3600 };
            if (form["grant_type"] == "authorization_code")
            {
                answer["refresh_token"] = refreshToken;
            }
            Reply(context, 200, answer);
        }

        private JObject CreateFile(JObject metadata, byte[] content)
        {
            string id = NewId();
            string title = (string)metadata["title"] ?? "Untitled";
            var parents = metadata["parents"] as JArray ?? new JArray(new JObject { ["id"] = "root" });
            var file = new JObject
            {
                ["id"] = id,
                ["title"] = title,
                ["mimeType"] = (string)metadata["mimeType"] ?? "application/octet-stream",
                ["parents"] = new JArray(parents.Select(p => new JObject { ["id"] = p["id"] })),
                ["labels"] = new JObject { ["trashed"] = false },
                ["modifiedDate"] = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ"),
                ["userPermission"] = new JObject { ["type"] = "user", ["role"] = "owner", ["name"] = UserName },
                ["alternateLink"] = BaseUri + "file/d/" + id + "/view",
            };
            if (content != null)
            {
                file["fileExtension"] = title.Contains(".") ? title.Substring(title.LastIndexOf('.') + 1) : string.Empty;
                file["fileSize"] = content.Length;
                file["downloadUrl"] = BaseUri + "drive/v2/files/" + id + "?alt=media";
                FileContents[id] = content;
            }
            Files.Add(file);
            Permissions[id] = new List<JObject> { new JObject { ["id"] = "owner", ["name"] = UserName, ["type"] = "user", ["role"] = "owner" } };
            return file;
        }

        private void StartUpload(HttpListenerContext context, string route, byte[] body)
        {
            // Google also takes uploadType=media and multipart; here any other upload type becomes
            // a 400.
            if (context.Request.QueryString["uploadType"] != "resumable")
            {
                throw new ArgumentException("Only resumable uploads are served.");
            }
            string session = NewId();
            var metadata = body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(body));
            metadata["kind"] = route.Contains("youtube") ? "video" : "file";
            if (metadata["mimeType"] == null)
            {
                metadata["mimeType"] = context.Request.Headers["X-Upload-Content-Type"];
            }
            _uploads[session] = metadata;
            _uploadData[session] = new MemoryStream();
            context.Response.Headers["Location"] = BaseUri + "upload/session/" + session;
            ReplyText(context, 200, string.Empty);
        }

        // One chunk, with Content-Range "bytes first-last/total" (or "bytes */total" to close).
        private void TakeChunk(HttpListenerContext context, string session, byte[] body)
        {
            MemoryStream data;
            if (!_uploadData.TryGetValue(session, out data))
            {
                Reply(context, 404, Error(404, "No upload session " + session));
                return;
            }
            var range = Regex.Match(context.Request.Headers["Content-Range"] ?? string.Empty, @"^bytes (?:(\d+)-\d+|\*)/(\d+|\*)$");
            if (!range.Success || (range.Groups[1].Success && long.Parse(range.Groups[1].Value) != data.Length))
            {
                throw new ArgumentException("Bad Content-Range for an upload at byte " + data.Length);
            }
            data.Write(body, 0, body.Length);
            if (range.Groups[2].Value != data.Length.ToString())
            {
                context.Response.StatusCode = 308;
                if (data.Length > 0)
                {
                    context.Response.AddHeader("Range", "bytes=0-" + (data.Length - 1));
                }
                context.Response.Close();
                return;
            }
            JObject metadata = _uploads[session];
            _uploads.Remove(session);
            _uploadData.Remove(session);
            if ((string)metadata["kind"] == "file")
            {
                Reply(context, 200, CreateFile(metadata, data.ToArray()));
                return;
            }
            string id = NewId().Substring(0, 11);
            var video = new JObject
            {
                ["id"] = id,
                ["snippet"] = metadata["snippet"],
                ["status"] = metadata["status"] ?? new JObject(),
            };
            video["status"]["uploadStatus"] = "uploaded";
            Videos.Add(video);
            VideoContents[id] = data.ToArray();
            Reply(context, 200, video);
        }

        private JObject FindFile(string id)
        {
            return Files.FirstOrDefault(f => (string)f["id"] == id);
        }

        // A Drive v2 query: clauses joined by "and", each "field = 'value'", "field != 'value'",
        // "trashed = true|false" or "'id' in parents".
        private static bool Matches(JObject file, string q)
        {
            if (string.IsNullOrEmpty(q))
            {
                return true;
            }
            foreach (string clause in Regex.Split(q.Trim(), @"\s+and\s+"))
            {
                var parent = Regex.Match(clause, @"^'([^']*)'\s+in\s+parents$");
                var compare = Regex.Match(clause, @"^(title|mimeType|trashed)\s*(=|!=)\s*'?([^']*)'?$");
                bool result;
                if (parent.Success)
                {
                    result = file["parents"].Any(p => (string)p["id"] == parent.Groups[1].Value);
                }
                else if (compare.Success)
                {
                    string value = compare.Groups[1].Value == "trashed" ? file["labels"]["trashed"].ToString().ToLower() : (string)file[compare.Groups[1].Value];
                    result = (value == compare.Groups[3].Value) == (compare.Groups[2].Value == "=");
                }
                else
                {
                    throw new ArgumentException("Invalid query: " + clause);
                }
                if (!result)
                {
                    return false;
                }
            }
            return true;
        }

        // A partial response: only the top-level members that "fields" names, as "items(id),nextPageToken".
        private static JObject Partial(JObject answer, string fields)
        {
            if (!string.IsNullOrEmpty(fields))
            {
                string top = fields;
                while (Regex.IsMatch(top, @"\([^()]*\)"))
                {
                    top = Regex.Replace(top, @"\([^()]*\)", string.Empty);
                }
                var named = top.Split(',').Select(f => f.Trim()).ToList();
                // Only top-level members are kept. A subselection such as items(id) leaves each
                // item whole, whereas Google trims the items to the named fields.
                answer.Properties().Where(p => !named.Contains(p.Name)).ToList().ForEach(p => p.Remove());
            }
            return answer;
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["error"] = new JObject { ["code"] = code, ["message"] = message } };
        }

        private static void Reply(HttpListenerContext context, int statusCode, JObject body)
        {
            context.Response.ContentType = "application/json; charset=UTF-8";
            Send(context, statusCode, Encoding.UTF8.GetBytes(body.ToString()));
        }

        private static void ReplyText(HttpListenerContext context, int statusCode, string body)
        {
            context.Response.ContentType = "application/atom+xml; charset=UTF-8";
            Send(context, statusCode, Encoding.UTF8.GetBytes(body));
        }

        private static void ReplyBytes(HttpListenerContext context, byte[] body)
        {
            context.Response.ContentType = "application/octet-stream";
            Send(context, 200, body);
        }

        private static void Send(HttpListenerContext context, int statusCode, byte[] bytes)
        {
            context.Response.StatusCode = statusCode;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
