// Part of the stand-in for the cloud services: the presentation service under /api/v1 (the
// signed-in user's profile, registration tokens, shares and the media posted for a stored video)
// and the pages it hands out: /share/{hash} serves the shared file and /register/{token} uses up a
// registration token.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class PresentationService
    {
        private readonly CloudServer _server;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Share> _shares = new Dictionary<string, Share>();
        private readonly Dictionary<string, Registration> _registrations = new Dictionary<string, Registration>();
        private readonly Dictionary<string, Media> _media = new Dictionary<string, Media>();

        public PresentationService(CloudServer server)
        {
            _server = server;
        }

        public class Share
        {
            public string Hash;
            public string OwnerId;
            public string FileId;
            public string Title;
            public string Privacy;
        }

        public class Registration
        {
            public string Token;
            public int? UsesLeft;
            public DateTime? Expiration;
        }

        public class Media
        {
            public string VideoId;
            public string Title;
            public string Description;
            public string PosterFileId;
            public string XmpFileId;
            public string SpriteFileId;
            public JArray Thumbnails;
        }

        public Share FindShare(string hash)
        {
            Share share;
            lock (_lock) return _shares.TryGetValue(hash ?? "", out share) ? share : null;
        }

        public Media FindMedia(string videoId)
        {
            Media media;
            lock (_lock) return _media.TryGetValue(videoId ?? "", out media) ? media : null;
        }

        public bool Handle(Exchange x)
        {
            if (x.Is("GET", 2) && (x.Segments[0] == "share" || x.Segments[0] == "register"))
            {
                lock (_lock) Page(x);
                return true;
            }
            if (x.Segments.Length < 3 || x.Segments[0] != "api" || x.Segments[1] != "v1"
                || !new[] { "User", "account", "shares", "media" }.Contains(x.Segments[2]))
            {
                return false;
            }
            var grant = _server.Authorize(x);
            if (grant == null)
            {
                return true;
            }
            if (grant.User == null)
            {
                x.Error(403, "A signed-in user is needed.");
                return true;
            }
            lock (_lock)
            {
                switch (x.Segments[2])
                {
                    case "User":
                        x.Reply(200, new { obsaDexId = grant.User.ObsaDexId, emailAddress = grant.User.Email, displayName = grant.User.DisplayName, userCanCreate = true });
                        break;
                    case "account":
                        Register(x);
                        break;
                    case "shares":
                        Shares(x, grant.User.ObsaDexId);
                        break;
                    default:
                        PostMedia(x);
                        break;
                }
            }
            return true;
        }

        private void Page(Exchange x)
        {
            if (x.Segments[0] == "share")
            {
                var share = FindShare(x.Segments[1]);
                var file = share == null ? null : _server.Storage.Find(share.FileId);
                if (file == null || file.Content == null) x.Error(404, "Nothing is shared here.");
                else x.ReplyBytes(200, "application/octet-stream", file.Content);
                return;
            }
            Registration registration;
            if (!_registrations.TryGetValue(x.Segments[1], out registration) || registration.UsesLeft == 0
                || registration.Expiration < DateTime.UtcNow)
            {
                x.Error(410, "The registration token is used up or expired.");
                return;
            }
            if (registration.UsesLeft.HasValue) registration.UsesLeft--;
            x.Reply(200, new { message = "Registered." });
        }

        private void Register(Exchange x)
        {
            if (!x.Is("POST", 4) || x.Segments[3] != "RegistrationToken")
            {
                x.Error(404, "No such resource.");
                return;
            }
            var body = x.Json as JObject ?? new JObject();
            var registration = new Registration { Token = TokenService.NewId() };
            if (body["MaxUses"] != null) registration.UsesLeft = int.Parse((string)body["MaxUses"], CultureInfo.InvariantCulture);
            if (body["ValidFor"] != null) registration.Expiration = DateTime.UtcNow.AddHours(double.Parse((string)body["ValidFor"], CultureInfo.InvariantCulture));
            _registrations[registration.Token] = registration;
            x.Reply(200, new
            {
                token = registration.Token,
                consumptionUrl = _server.BaseUrl + "register/" + registration.Token,
                maxUses = registration.UsesLeft,
                expirationDate = registration.Expiration
            });
        }

        private void Shares(Exchange x, string userId)
        {
            var body = x.Json as JObject ?? new JObject();
            if (x.Is("POST", 3))
            {
                var share = new Share
                {
                    Hash = TokenService.NewId().Substring(0, 10),
                    OwnerId = userId,
                    FileId = (string)body["fileId"],
                    Title = (string)body["title"],
                    Privacy = (string)body["privacy"] ?? "public"
                };
                _shares[share.Hash] = share;
                x.Reply(201, Describe(share));
                return;
            }
            Share found;
            if (x.Segments.Length != 4 || !_shares.TryGetValue(x.Segments[3], out found) || found.OwnerId != userId)
            {
                x.Error(404, "No such share.");
                return;
            }
            switch (x.Method)
            {
                case "GET":
                    x.Reply(200, Describe(found));
                    break;
                case "DELETE":
                    _shares.Remove(found.Hash);
                    x.Reply(200, Describe(found));
                    break;
                case "PATCH":
                    var fileId = (string)body["fileId"];
                    if (fileId != null && _server.Storage.Find(fileId) == null)
                    {
                        x.Error(422, "No such file: " + fileId);
                        return;
                    }
                    found.FileId = fileId ?? found.FileId;
                    found.Privacy = (string)body["privacy"] ?? found.Privacy;
                    x.Reply(204, null);
                    break;
                default:
                    x.Error(405, "Not allowed.");
                    break;
            }
        }

        private object Describe(Share share)
        {
            return new { fileId = share.FileId, hash = share.Hash, url = _server.BaseUrl + "share/" + share.Hash, title = share.Title, privacy = share.Privacy };
        }

        private void PostMedia(Exchange x)
        {
            var body = x.Json as JObject;
            if (!x.Is("POST", 4) || body == null)
            {
                x.Error(400, "POST media/{videoId} with a JSON body.");
                return;
            }
            var media = new Media
            {
                VideoId = x.Segments[3],
                Title = (string)body["title"],
                Description = (string)body["description"],
                PosterFileId = (string)body["posterFileId"],
                XmpFileId = (string)body["xmpFileId"],
                SpriteFileId = (string)body["spritesFileId"],
                Thumbnails = body["thumbnails"] as JArray
            };
            if (_server.Storage.Find(media.VideoId) == null)
            {
                x.Error(404, "No such video: " + media.VideoId);
                return;
            }
            if (new[] { media.PosterFileId, media.XmpFileId, media.SpriteFileId }.Any(id => id != null && _server.Storage.Find(id) == null))
            {
                x.Error(422, "A poster, XMP or sprite file is unknown.");
                return;
            }
            _media[media.VideoId] = media;
            x.Reply(200, null);
        }
    }
}
