// Part of the stand-in for the cloud services: the file metadata service under /api/v2. It keeps
// name/value entries for each stored file; anyone may read them (with the file's state, upload
// time, view count and content address), setting them takes a token, and an XMP packet that was
// stored as a file can be read into them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class MetadataService
    {
        private static readonly XNamespace Rdf = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        private readonly CloudServer _server;
        private readonly Dictionary<string, Dictionary<string, string>> _entries = new Dictionary<string, Dictionary<string, string>>();

        public MetadataService(CloudServer server)
        {
            _server = server;
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 2 || x.Segments[0] != "api" || x.Segments[1] != "v2"
                || (x.Segments.Length > 2 && (x.Segments[2] == "collections" || x.Segments[2] == "assets")))
            {
                return false;
            }
            if (x.Segments.Length == 2 && (x.Method == "GET" || x.Method == "POST"))
            {
                var ids = (x.Param("ids") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                x.Reply(200, ids.Select(id => new { Result = Describe(id) }).ToList());
                return true;
            }
            if (x.Is("GET", 3))
            {
                var metadata = Describe(x.Segments[2]);
                if (metadata == null) x.Error(404, "No such file: " + x.Segments[2]);
                else x.Reply(200, metadata);
                return true;
            }
            if (x.Method != "PUT" || x.Segments.Length != 4 || (x.Segments[3] != "metadata" && x.Segments[3] != "xmp"))
            {
                x.Error(405, "Not allowed.");
                return true;
            }
            if (_server.Authorize(x) == null)
            {
                return true;
            }
            if (_server.Storage.Find(x.Segments[2]) == null)
            {
                x.Error(404, "No such file: " + x.Segments[2]);
                return true;
            }
            var entries = x.Segments[3] == "metadata" ? FromJson(x.Json as JArray) : FromXmp(x.Json as JObject);
            if (entries == null)
            {
                x.Error(422, x.Segments[3] == "metadata" ? "A list of Name/Value entries is needed." : "XmpFileId must name a complete XMP file.");
                return true;
            }
            lock (_entries)
            {
                if (!_entries.ContainsKey(x.Segments[2])) _entries[x.Segments[2]] = new Dictionary<string, string>();
                foreach (var entry in entries) _entries[x.Segments[2]][entry.Key] = entry.Value;
            }
            x.Reply(x.Segments[3] == "metadata" ? 200 : 204, null);
            return true;
        }

        private object Describe(string id)
        {
            var file = _server.Storage.Find(id);
            if (file == null)
            {
                return null;
            }
            Dictionary<string, string> entries;
            lock (_entries) _entries.TryGetValue(id, out entries);
            return new
            {
                Id = id,
                IsReady = file.Content != null,
                UploadDateTime = file.Created,
                ViewCount = file.Views,
                ContentUrl = _server.Storage.ContentUri(id),
                Metadata = (entries ?? new Dictionary<string, string>()).Select(e => new { Name = e.Key, Value = e.Value }).ToList()
            };
        }

        private static List<KeyValuePair<string, string>> FromJson(JArray json)
        {
            if (json == null || json.Any(e => !(e is JObject) || string.IsNullOrEmpty((string)e["Name"])))
            {
                return null;
            }
            return json.Select(e => new KeyValuePair<string, string>((string)e["Name"], (string)e["Value"])).ToList();
        }

        /// <summary>
        /// Each property of the packet's rdf:Description elements, as attribute or element, becomes
        /// an entry named prefix:name; a list (rdf:Alt, Seq, Bag) gives its items joined by ", ".
        /// </summary>
        private List<KeyValuePair<string, string>> FromXmp(JObject json)
        {
            var file = json == null ? null : _server.Storage.Find((string)json["XmpFileId"]);
            if (file == null || file.Content == null)
            {
                return null;
            }
            XDocument xmp;
            try
            {
                xmp = XDocument.Parse(Encoding.UTF8.GetString(file.Content).Trim('\uFEFF', '\0', ' ', '\r', '\n'));
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
            var entries = new List<KeyValuePair<string, string>>();
            foreach (var description in xmp.Descendants(Rdf + "Description"))
            {
                foreach (var attribute in description.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace != Rdf))
                {
                    entries.Add(new KeyValuePair<string, string>(Name(description, attribute.Name), attribute.Value));
                }
                foreach (var element in description.Elements())
                {
                    var items = element.Descendants(Rdf + "li").Select(li => li.Value.Trim()).ToList();
                    entries.Add(new KeyValuePair<string, string>(Name(description, element.Name), items.Count > 0 ? string.Join(", ", items) : element.Value.Trim()));
                }
            }
            return entries;
        }

        private static string Name(XElement scope, XName name)
        {
            var prefix = scope.GetPrefixOfNamespace(name.Namespace);
            return string.IsNullOrEmpty(prefix) ? name.LocalName : prefix + ":" + name.LocalName;
        }
    }
}
