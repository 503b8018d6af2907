// Part of the stand-in for the cloud services: the profile service under /api/v1/profiles. Each
// user has named profiles of string or string-list values; the "default" one starts with the
// account's _email, _isActivated and displayName. Keys that begin with "_" are private: only the
// user and clients holding the trusted profile scope read them. "me" names the token's user.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class ProfileService
    {
        public const string TrustedScope = "solvofen.profile.trusted";
        private readonly CloudServer _server;
        private readonly Dictionary<string, Dictionary<string, JObject>> _profiles = new Dictionary<string, Dictionary<string, JObject>>();

        public ProfileService(CloudServer server)
        {
            _server = server;
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 3 || x.Segments[0] != "api" || x.Segments[1] != "v1" || x.Segments[2] != "profiles")
            {
                return false;
            }
            var grant = _server.Authorize(x);
            if (grant == null)
            {
                return true;
            }
            lock (_profiles)
            {
                if (x.Is("POST", 3))
                {
                    Lookup(x, grant);
                    return true;
                }
                if (x.Segments.Length < 4)
                {
                    x.Error(405, "Not allowed.");
                    return true;
                }
                var userId = x.Segments[3] == "me" && grant.User != null ? grant.User.ObsaDexId : x.Segments[3];
                var profiles = ProfilesOf(userId);
                if (profiles == null)
                {
                    x.Error(404, "No such user: " + userId);
                    return true;
                }
                if (x.Is("GET", 4))
                {
                    var names = Split(x.Query["profiles"]);
                    var keys = Split(x.Query["keys"]);
                    x.Reply(200, Describe(userId, profiles.Where(p => names == null || names.Contains(p.Key)), keys, grant));
                    return true;
                }
                if (x.Segments.Length != 5)
                {
                    x.Error(404, "No such resource.");
                    return true;
                }
                var name = x.Segments[4];
                if (x.Method == "GET")
                {
                    if (!profiles.ContainsKey(name))
                    {
                        x.Error(404, "No such profile: " + name);
                        return true;
                    }
                    var data = new JObject(profiles[name].Properties().Where(p => MayRead(p.Name, userId, grant)));
                    if (x.Segments[3] == "me") data["obsaDexId"] = userId;
                    x.Reply(200, data.ToString());
                    return true;
                }
                if (!MayWrite(userId, grant))
                {
                    x.Error(403, "Only the user or a trusted client may change a profile.");
                    return true;
                }
                var body = x.Json as JObject;
                switch (x.Method)
                {
                    case "POST":
                        if (profiles.ContainsKey(name)) x.Error(409, "The profile exists: " + name);
                        else if (body == null) x.Error(400, "A JSON object is needed.");
                        else
                        {
                            profiles[name] = body;
                            x.Reply(201, null);
                        }
                        break;
                    case "PATCH":
                        if (body == null)
                        {
                            x.Error(400, "A JSON object is needed.");
                            break;
                        }
                        if (!profiles.ContainsKey(name)) profiles[name] = new JObject();
                        foreach (var property in body.Properties()) profiles[name][property.Name] = property.Value;
                        x.Reply(204, null);
                        break;
                    case "DELETE":
                        if (profiles.Remove(name)) x.Reply(204, null);
                        else x.Error(404, "No such profile: " + name);
                        break;
                    default:
                        x.Error(405, "Not allowed.");
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// The user's profiles, the default one made from the account on first use; null for an
        /// unknown user.
        /// </summary>
        private Dictionary<string, JObject> ProfilesOf(string userId)
        {
            Dictionary<string, JObject> profiles;
            if (_profiles.TryGetValue(userId, out profiles))
            {
                return profiles;
            }
            var user = _server.Sts.FindUser(userId);
            if (user == null)
            {
                return null;
            }
            return _profiles[userId] = new Dictionary<string, JObject>
            {
                { "default", new JObject { { "_email", user.Email }, { "_isActivated", "true" }, { "displayName", user.DisplayName } } }
            };
        }

        private void Lookup(Exchange x, TokenService.Grant grant)
        {
            var body = x.Json as JObject ?? new JObject();
            var byEmail = body["emailAddresses"] != null;
            var wanted = Split((string)(body["obsaDexIds"] ?? body["emailAddresses"])) ?? new string[0];
            var names = Split((string)body["profiles"]);
            var keys = Split((string)body["keys"]);
            var found = new JArray();
            foreach (var key in wanted)
            {
                var user = byEmail ? _server.Sts.FindUserByEmail(key) : _server.Sts.FindUser(key);
                var profiles = user == null ? null : ProfilesOf(user.ObsaDexId);
                if (profiles != null)
                {
                    found.Add(Describe(user.ObsaDexId, profiles.Where(p => names == null || names.Contains(p.Key)), keys, grant));
                }
            }
            if (found.Count == 0) x.Error(404, "None of them was found.");
            else x.Reply(found.Count == wanted.Length ? 200 : 206, found.ToString());
        }

        /// <summary>
        /// {"obsaDexId": id, key: [{"profile": name, "value": value}, ...], ...}
        /// </summary>
        private static JObject Describe(string userId, IEnumerable<KeyValuePair<string, JObject>> profiles, string[] keys, TokenService.Grant grant)
        {
            var result = new JObject { { "obsaDexId", userId } };
            foreach (var profile in profiles)
            {
                foreach (var property in profile.Value.Properties().Where(p => (keys == null || keys.Contains(p.Name)) && MayRead(p.Name, userId, grant)))
                {
                    if (result[property.Name] == null) result[property.Name] = new JArray();
                    ((JArray)result[property.Name]).Add(new JObject { { "profile", profile.Key }, { "value", property.Value } });
                }
            }
            return result;
        }

        private static bool MayRead(string key, string userId, TokenService.Grant grant)
        {
            return !key.StartsWith("_", StringComparison.Ordinal) || MayWrite(userId, grant);
        }

        private static bool MayWrite(string userId, TokenService.Grant grant)
        {
            return (grant.User != null && grant.User.ObsaDexId == userId)
                || (grant.Scope ?? "").Split(' ').Contains(TrustedScope);
        }

        private static string[] Split(string list)
        {
            return string.IsNullOrEmpty(list) ? null : list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
