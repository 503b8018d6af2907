// Part of the stand-in for the cloud services: the assessment service under /api/v1/assessment.
// An assessment is made for a stored video; its analytics report is worked out from the views
// recorded for it (RecordView, as the player would report them), and deleting it may keep them.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class AssessmentService
    {
        private readonly CloudServer _server;
        private readonly Dictionary<string, Assessment> _assessments = new Dictionary<string, Assessment>();
        private readonly Dictionary<string, List<View>> _views = new Dictionary<string, List<View>>();

        public AssessmentService(CloudServer server)
        {
            _server = server;
        }

        public class Assessment
        {
            public string Id;
            public string OwnerId;
            public string MediaId;
            public string Title;
            public DateTime Created;
        }

        private class View
        {
            public string ObsaDexId;
            public decimal PercentViewed;
        }

        /// <summary>
        /// A viewer watched so much (0 to 100) of the assessment's video.
        /// </summary>
        public void RecordView(string assessmentId, string viewerObsaDexId, decimal percentViewed)
        {
            lock (_assessments)
            {
                if (!_views.ContainsKey(assessmentId)) _views[assessmentId] = new List<View>();
                _views[assessmentId].Add(new View { ObsaDexId = viewerObsaDexId, PercentViewed = percentViewed });
            }
        }

        public bool Handle(Exchange x)
        {
            if (x.Segments.Length < 3 || x.Segments[0] != "api" || x.Segments[1] != "v1" || x.Segments[2] != "assessment")
            {
                return false;
            }
            var grant = _server.Authorize(x);
            if (grant == null)
            {
                return true;
            }
            var userId = grant.User == null ? grant.ClientId : grant.User.ObsaDexId;
            lock (_assessments)
            {
                if (x.Is("POST", 3))
                {
                    Create(x, userId);
                    return true;
                }
                Assessment assessment;
                var id = x.Segments.Length > 3 ? x.Segments[3] : "";
                var known = _assessments.TryGetValue(id, out assessment) && assessment.OwnerId == userId;
                if (x.Is("GET", 6) && x.Segments[4] == "reports" && x.Segments[5] == "analytics" && (known || _views.ContainsKey(id)))
                {
                    Report(x, id);
                }
                else if (!known)
                {
                    x.Reply(404, new { code = "assessment_not_found", message = "No such assessment: " + id });
                }
                else if (x.Is("GET", 4))
                {
                    x.Reply(200, new
                    {
                        id = assessment.Id,
                        title = assessment.Title,
                        createDate = assessment.Created,
                        hasBeenPublished = false,
                        editUrl = _server.BaseUrl + "assessments/" + assessment.Id + "/edit",
                        resultsUrl = _server.BaseUrl + "assessments/" + assessment.Id + "/results",
                        questionSets = new Dictionary<int, object>()
                    });
                }
                else if (x.Is("DELETE", 4))
                {
                    _assessments.Remove(id);
                    if (x.Query["keepAnalytics"] != "True") _views.Remove(id);
                    x.Reply(204, null);
                }
                else
                {
                    x.Error(405, "Not allowed.");
                }
            }
            return true;
        }

        private void Create(Exchange x, string userId)
        {
            var body = x.Json as JObject;
            var mediaId = body == null ? null : (string)Exchange.Field(body, "StorageMediaId");
            if (_server.Storage.Find(mediaId) == null)
            {
                x.Error(400, "StorageMediaId must name a stored file.");
                return;
            }
            var assessment = new Assessment { Id = TokenService.NewId(), OwnerId = userId, MediaId = mediaId, Title = (string)Exchange.Field(body, "Title"), Created = DateTime.UtcNow };
            _assessments[assessment.Id] = assessment;
            x.Reply(201, new
            {
                id = assessment.Id,
                editUrl = _server.BaseUrl + "assessments/" + assessment.Id + "/edit",
                resultsUrl = _server.BaseUrl + "assessments/" + assessment.Id + "/results"
            });
        }

        private void Report(Exchange x, string id)
        {
            List<View> views;
            _views.TryGetValue(id, out views);
            var viewers = (views ?? new List<View>()).GroupBy(v => v.ObsaDexId).Select(g =>
            {
                var user = _server.Sts.FindUser(g.Key);
                var names = (user == null ? "" : user.DisplayName).Split(new[] { ' ' }, 2);
                return new
                {
                    obsaDexId = g.Key,
                    firstName = names[0],
                    lastName = names.Length > 1 ? names[1] : "",
                    percentViewed = g.Max(v => v.PercentViewed),
                    viewCount = g.Count()
                };
            }).ToList();
            x.Reply(200, new
            {
                usersWithCompleteView = viewers.Where(v => v.percentViewed >= 100).ToList(),
                usersWithAnyView = viewers,
                mediaDuration = TimeSpan.Zero
            });
        }
    }
}
