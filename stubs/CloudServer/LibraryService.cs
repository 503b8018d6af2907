// Part of the stand-in for the cloud services: the library service under /api/v1. Each user has
// the destinations they were given; publishing a stored, complete file to a destination (or a
// folder in it) copies it there as a publish and records the job that did it. A destination whose
// credentials have lapsed answers 409 with a Link header to its update_auth page.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class LibraryService
    {
        private readonly CloudServer _server;
        private readonly object _lock = new object();
        private readonly Dictionary<string, Destination> _destinations = new Dictionary<string, Destination>();
        private readonly Dictionary<string, Job> _jobs = new Dictionary<string, Job>();

        public LibraryService(CloudServer server)
        {
            _server = server;
        }

        public class Destination
        {
            public string Id;
            public string OwnerId;
            public string Name;
            public string Description;
            public string AccountName;
            public string Logo;
            public string[] Actions;
            public Dictionary<string, string> Attributes = new Dictionary<string, string>();
            public bool NeedsAuthUpdate;
            public List<Publish> Publishes = new List<Publish>();
        }

        public class Publish
        {
            public string Id;
            public string Type;
            public string Title;
            public string FileName;
            public string FolderId;
            public byte[] Content;
        }

        public class Job
        {
            public string Id;
            public string DestinationId;
            public string Status;
            public int Percent;
            public string PublishId;
            public string Url;
            public string Error;
        }

        /// <param name="actions">what it allows, as the service names them: share, list, publish, stream, isRelay</param>
        /// <returns>the destination id</returns>
        public string AddDestination(string ownerObsaDexId, string name, params string[] actions)
        {
            var destination = new Destination
            {
                Id = TokenService.NewId(),
                OwnerId = ownerObsaDexId,
                Name = name,
                Description = name + " destination",
                AccountName = name + " account",
                Actions = actions
            };
            lock (_lock) _destinations[destination.Id] = destination;
            return destination.Id;
        }

        /// <returns>the folder's publish id</returns>
        public string AddFolder(string destinationId, string title, string parentFolderId = null)
        {
            var folder = new Publish { Id = TokenService.NewId(), Type = "Folder", Title = title, FolderId = parentFolderId };
            lock (_lock) _destinations[destinationId].Publishes.Add(folder);
            return folder.Id;
        }

        /// <summary>
        /// The destination's credentials lapse: calls on it answer 409 with an update_auth link.
        /// </summary>
        public void ExpireCredentials(string destinationId)
        {
            lock (_lock) _destinations[destinationId].NeedsAuthUpdate = true;
        }

        public Destination FindDestination(string destinationId)
        {
            Destination destination;
            lock (_lock) return _destinations.TryGetValue(destinationId, out destination) ? destination : null;
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 3 || x.Segments[0] != "api" || x.Segments[1] != "v1"
                || !new[] { "destinations", "publishes", "jobs" }.Contains(x.Segments[2]))
            {
                return false;
            }
            if (x.Is("GET", 7) && x.Segments[6] == "content")
            {
                var content = FindPublish(x.Segments[3], x.Segments[5]);
                if (content == null || content.Content == null) x.Error(404, "No such publish.");
                else x.ReplyBytes(200, "application/octet-stream", content.Content);
                return true;
            }
            var grant = _server.Authorize(x);
            if (grant == null)
            {
                return true;
            }
            var userId = grant.User == null ? null : grant.User.ObsaDexId;
            lock (_lock)
            {
                if (x.Segments[2] == "publishes" && x.Is("POST", 3))
                {
                    PublishFiles(x, userId);
                }
                else if (x.Segments[2] == "jobs" && x.Is("GET", 4))
                {
                    Job job;
                    if (!_jobs.TryGetValue(x.Segments[3], out job) || _destinations[job.DestinationId].OwnerId != userId)
                    {
                        x.Error(404, "No such job.");
                        return true;
                    }
                    x.Reply(200, new { jobId = job.Id, status = job.Status, percentComplete = job.Percent, publishId = job.PublishId, url = job.Url, errorMessage = job.Error });
                }
                else if (x.Is("GET", 3))
                {
                    var actions = (x.Query["actions"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var scale = x.Query["assetScaleFactor"] ?? "1";
                    x.Reply(200, _destinations.Values
                        .Where(d => d.OwnerId == userId && actions.All(a => d.Actions.Contains(a, StringComparer.OrdinalIgnoreCase)))
                        .Select(d => new
                        {
                            destinationId = d.Id,
                            name = d.Name,
                            description = d.Description,
                            accountName = d.AccountName,
                            logo = d.Logo,
                            logoScaleFactor = uint.Parse(scale),
                            bannerLogo = d.Logo,
                            bannerLogoScaleFactor = uint.Parse(scale),
                            validActions = d.Actions,
                            attributes = d.Attributes
                        }).ToList());
                }
                else
                {
                    var destination = Owned(x, x.Segments[3], userId);
                    if (destination == null)
                    {
                        return true;
                    }
                    if (x.Is("DELETE", 4))
                    {
                        _destinations.Remove(destination.Id);
                        x.Reply(204, null);
                    }
                    else if (x.Is("GET", 4))
                    {
                        List(x, destination);
                    }
                    else if (x.Is("GET", 6) && x.Segments[4] == "publishes")
                    {
                        var publish = destination.Publishes.FirstOrDefault(p => p.Id == x.Segments[5]);
                        if (publish == null)
                        {
                            x.Error(404, "No such publish.");
                            return true;
                        }
                        x.Reply(200, new
                        {
                            publishId = publish.Id,
                            publishType = publish.Type,
                            title = publish.Title,
                            fileName = publish.FileName,
                            fileSizeInBytes = publish.Content == null ? null : publish.Content.Length.ToString(),
                            downloadUrl = publish.Content == null ? null : ContentUrl(destination, publish),
                            thumbnailUrl = (string)null
                        });
                    }
                    else
                    {
                        x.Error(405, "Not allowed.");
                    }
                }
            }
            return true;
        }

        private Publish FindPublish(string destinationId, string publishId)
        {
            var destination = FindDestination(destinationId);
            lock (_lock) return destination == null ? null : destination.Publishes.FirstOrDefault(p => p.Id == publishId);
        }

        private string ContentUrl(Destination destination, Publish publish)
        {
            return _server.BaseUrl + "api/v1/destinations/" + destination.Id + "/publishes/" + publish.Id + "/content";
        }

        /// <summary>
        /// The user's destination, or null once a 404 or a 409 (lapsed credentials) has been sent.
        /// </summary>
        private Destination Owned(Exchange x, string destinationId, string userId)
        {
            Destination destination;
            if (!_destinations.TryGetValue(destinationId ?? "", out destination) || destination.OwnerId != userId)
            {
                x.Error(404, "No such destination: " + destinationId);
                return null;
            }
            if (destination.NeedsAuthUpdate)
            {
                x.Reply(409, new { message = "The destination's credentials must be renewed." },
                    "Link", "<" + _server.BaseUrl + "destinations/" + destination.Id + "/auth>; rel=\"update_auth\"");
                return null;
            }
            return destination;
        }

        private void List(Exchange x, Destination destination)
        {
            var folder = x.Query["folder"];
            if (folder != null && !destination.Publishes.Any(p => p.Id == folder && p.Type == "Folder"))
            {
                x.Error(404, "No such folder.");
                return;
            }
            var inFolder = destination.Publishes.Where(p => p.FolderId == folder).ToList();
            var start = int.Parse(x.Query["startIndex"] ?? "0");
            var take = int.Parse(x.Query["take"] ?? "25");
            x.Reply(200, new
            {
                destinationId = destination.Id,
                name = destination.Name,
                description = destination.Description,
                accountName = destination.AccountName,
                logo = destination.Logo,
                validActions = destination.Actions,
                publishes = inFolder.Skip(start).Take(take).Select(p => new
                {
                    publishId = p.Id,
                    publishType = p.Type,
                    title = p.Title,
                    fileName = p.FileName,
                    thumbnailUrl = (string)null
                }),
                nextPageStartIndex = start + take < inFolder.Count ? start + take : (int?)null
            });
        }

        private void PublishFiles(Exchange x, string userId)
        {
            var body = x.Json as JObject;
            var requests = body == null ? null : Exchange.Field(body, "PublishRequests") as JArray;
            if (requests == null || requests.Count == 0)
            {
                x.Error(422, "PublishRequests is needed.");
                return;
            }
            var checkedRequests = new List<Tuple<Destination, StorageService.StoredFile, string, string>>();
            foreach (var request in requests.OfType<JObject>())
            {
                var destination = Owned(x, (string)Exchange.Field(request, "DestinationId"), userId);
                if (destination == null)
                {
                    return;
                }
                var file = _server.Storage.Find((string)Exchange.Field(request, "ObsaDexFileId"));
                if (file == null || file.Content == null)
                {
                    x.Error(422, "The stored file is unknown or not complete.");
                    return;
                }
                var folder = (string)Exchange.Field(request, "PublishId");
                if (folder != null && !destination.Publishes.Any(p => p.Id == folder && p.Type == "Folder"))
                {
                    x.Error(404, "No such folder.");
                    return;
                }
                checkedRequests.Add(Tuple.Create(destination, file, folder, (string)Exchange.Field(request, "FileName") ?? file.Name));
            }
            var jobs = new List<object>();
            foreach (var request in checkedRequests)
            {
                var publish = new Publish
                {
                    Id = TokenService.NewId(),
                    Type = "File",
                    Title = request.Item4,
                    FileName = request.Item4,
                    FolderId = request.Item3,
                    Content = request.Item2.Content
                };
                request.Item1.Publishes.Add(publish);
                var job = new Job
                {
                    Id = TokenService.NewId(),
                    DestinationId = request.Item1.Id,
                    Status = "complete",
                    Percent = 100,
                    PublishId = publish.Id,
                    Url = ContentUrl(request.Item1, publish)
                };
                _jobs[job.Id] = job;
                jobs.Add(new { jobId = job.Id, destinationId = job.DestinationId });
            }
            x.Reply(202, new { jobs });
        }
    }
}
