// Part of the stand-in for the cloud services: one HTTP request as the stand-in reads it (path,
// query, form, multipart parts, JSON body, bearer token) and the helpers that write its reply.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class Exchange
    {
        private readonly HttpListenerContext _context;
        private readonly byte[] _body;

        public Exchange(HttpListenerContext context)
        {
            _context = context;
            using (var memory = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(memory);
                _body = memory.ToArray();
            }
            Method = context.Request.HttpMethod;
            Segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToArray();
            Query = HttpUtility.ParseQueryString(context.Request.Url.Query);
            Files = new Dictionary<string, byte[]>();
            Form = new NameValueCollection();
            var contentType = context.Request.ContentType ?? "";
            if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
            {
                Form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(_body));
            }
            else if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            {
                ReadMultipart(contentType.Substring(contentType.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"'));
            }
        }

        public string Method { get; private set; }
        public string[] Segments { get; private set; }
        public NameValueCollection Query { get; private set; }
        public NameValueCollection Form { get; private set; }
        public Dictionary<string, byte[]> Files { get; private set; }
        public HttpListenerRequest Request { get { return _context.Request; } }

        public string Body { get { return Encoding.UTF8.GetString(_body); } }

        /// <summary>
        /// The body as JSON; an empty or unreadable body gives null.
        /// </summary>
        public JToken Json
        {
            get
            {
                try { return JToken.Parse(Body); }
                catch (JsonException) { return null; }
            }
        }

        /// <summary>
        /// The value of a form field, or failing that of the query string.
        /// </summary>
        public string Param(string name)
        {
            return Form[name] ?? Query[name];
        }

        /// <summary>
        /// A member of a request body, whatever the case of its name; a JSON null gives null.
        /// </summary>
        public static JToken Field(JObject json, string name)
        {
            var property = json.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            return property == null || property.Value.Type == JTokenType.Null ? null : property.Value;
        }

        public string BearerToken
        {
            get
            {
                var header = _context.Request.Headers["Authorization"];
                return header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    ? header.Substring(7).Trim() : null;
            }
        }

        public bool Is(string method, int segmentCount)
        {
            return Method == method && Segments.Length == segmentCount;
        }

        public void Reply(int status, object json, params string[] headers)
        {
            for (int i = 0; i + 1 < headers.Length; i += 2)
            {
                _context.Response.AddHeader(headers[i], headers[i + 1]);
            }
            Reply(_context.Response, status, json);
        }

        /// <summary>
        /// A JSON reply written straight to a response, also where the request could not be read.
        /// </summary>
        public static void Reply(HttpListenerResponse response, int status, object json)
        {
            var text = json == null ? "" : (json as string ?? JsonConvert.SerializeObject(json));
            Write(response, status, "application/json", Encoding.UTF8.GetBytes(text));
        }

        public void ReplyBytes(int status, string contentType, byte[] bytes)
        {
            Write(_context.Response, status, contentType, bytes);
        }

        /// <summary>
        /// An error reply in the services' shape: {"message": "..."}.
        /// </summary>
        public void Error(int status, string message)
        {
            Reply(status, new { message });
        }

        private static void Write(HttpListenerResponse response, int status, string contentType, byte[] bytes)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private void ReadMultipart(string boundary)
        {
            var text = Encoding.GetEncoding(28591).GetString(_body);
            var parts = text.Split(new[] { "--" + boundary }, StringSplitOptions.None);
            foreach (var part in parts.Skip(1))
            {
                var headerEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headerEnd < 0)
                {
                    continue;
                }
                var headers = part.Substring(0, headerEnd);
                var content = part.Substring(headerEnd + 4);
                if (content.EndsWith("\r\n", StringComparison.Ordinal))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                var name = ValueOf(headers, "name");
                var bytes = Encoding.GetEncoding(28591).GetBytes(content);
                if (ValueOf(headers, "filename") != null)
                {
                    Files[name] = bytes;
                }
                else if (name != null)
                {
                    Form[name] = Encoding.UTF8.GetString(bytes);
                }
            }
        }

        private static string ValueOf(string headers, string key)
        {
            var marker = " " + key + "=\"";
            var start = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                marker = ";" + key + "=\"";
                start = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
            }
            if (start < 0)
            {
                return null;
            }
            start += marker.Length;
            return headers.Substring(start, headers.IndexOf('"', start) - start);
        }
    }
}
