// Part of the stand-in for the cloud services: the asset service under /api/v2. Anyone may read
// collections and their assets (optionally filtered by "attribute:value"); creating and deleting
// them takes a token. An asset's key is its name within its collection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class AssetService
    {
        private readonly CloudServer _server;
        private readonly Dictionary<string, Collection> _collections = new Dictionary<string, Collection>();

        public AssetService(CloudServer server)
        {
            _server = server;
        }

        public class Collection
        {
            public string Name;
            public string Title;
            public string Description;
            public List<Dictionary<string, object>> Assets = new List<Dictionary<string, object>>();
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 3 || x.Segments[0] != "api" || x.Segments[1] != "v2"
                || (x.Segments[2] != "collections" && x.Segments[2] != "assets"))
            {
                return false;
            }
            if (x.Method != "GET" && _server.Authorize(x) == null)
            {
                return true;
            }
            lock (_collections)
            {
                Collection collection = null;
                if (x.Segments.Length > 3 && !_collections.TryGetValue(x.Segments[3], out collection))
                {
                    x.Error(404, "No such collection: " + x.Segments[3]);
                    return true;
                }
                if (x.Segments[2] == "collections")
                {
                    Collections(x, collection);
                }
                else
                {
                    Assets(x, collection);
                }
            }
            return true;
        }

        private void Collections(Exchange x, Collection collection)
        {
            if (x.Is("GET", 3))
            {
                x.Reply(200, _collections.Values.Select(c => new { c.Name, c.Title, c.Description }).ToList());
            }
            else if (x.Is("POST", 3))
            {
                var body = x.Json as JObject;
                var name = body == null ? null : (string)body["Name"];
                if (string.IsNullOrEmpty(name))
                {
                    x.Error(400, "Name is needed.");
                }
                else if (_collections.ContainsKey(name))
                {
                    x.Error(409, "The collection exists: " + name);
                }
                else
                {
                    _collections[name] = new Collection { Name = name, Title = (string)body["Title"], Description = (string)body["Description"] };
                    x.Reply(200, new { Name = name, Title = (string)body["Title"], Description = (string)body["Description"] });
                }
            }
            else if (x.Is("DELETE", 4))
            {
                _collections.Remove(collection.Name);
                x.Reply(200, null);
            }
            else
            {
                x.Error(405, "Not allowed.");
            }
        }

        private void Assets(Exchange x, Collection collection)
        {
            if (x.Is("POST", 3))
            {
                var body = x.Json as JObject;
                if (body == null || !_collections.TryGetValue((string)body["CollectionName"] ?? "", out collection))
                {
                    x.Error(404, "No such collection.");
                    return;
                }
                var name = (string)body["Name"];
                if (collection.Assets.Any(a => (string)a["AssetKey"] == name))
                {
                    x.Error(409, "The asset exists: " + name);
                    return;
                }
                var asset = new Dictionary<string, object>
                {
                    { "AssetKey", name },
                    { "CollectionName", collection.Name },
                    { "Content", (string)body["Content"] },
                    { "IsTextContent", (bool?)body["IsTextContent"] ?? false },
                    { "Name", name },
                    { "Start", ParseDate((string)body["Start"]) },
                    { "End", ParseDate((string)body["End"]) }
                };
                collection.Assets.Add(asset);
                x.Reply(200, asset);
            }
            else if (x.Is("GET", 4))
            {
                var filter = (x.Query["filter"] ?? "").Split(new[] { ':' }, 2);
                x.Reply(200, collection.Assets.Where(a => filter.Length < 2 || Matches(a, filter[0], filter[1])).ToList());
            }
            else if (x.Segments.Length == 5 && (x.Method == "GET" || x.Method == "DELETE"))
            {
                var asset = collection.Assets.FirstOrDefault(a => (string)a["AssetKey"] == x.Segments[4]);
                if (asset == null)
                {
                    x.Error(404, "No such asset: " + x.Segments[4]);
                    return;
                }
                if (x.Method == "DELETE")
                {
                    collection.Assets.Remove(asset);
                }
                x.Reply(200, x.Method == "GET" ? asset : null);
            }
            else
            {
                x.Error(405, "Not allowed.");
            }
        }

        private static bool Matches(Dictionary<string, object> asset, string attribute, string value)
        {
            var key = asset.Keys.FirstOrDefault(k => string.Equals(k, attribute, StringComparison.OrdinalIgnoreCase));
            return key != null && string.Equals(Convert.ToString(asset[key], CultureInfo.InvariantCulture), value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The SDK sends dates as MM/dd/yyyy.
        /// </summary>
        private static DateTime ParseDate(string text)
        {
            DateTime date;
            return DateTime.TryParseExact(text, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : DateTime.MinValue;
        }
    }
}
