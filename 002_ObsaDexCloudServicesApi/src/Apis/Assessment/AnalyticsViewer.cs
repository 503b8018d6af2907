/*
 * One entry in an analytics report's viewer lists, giving the viewer's identity, the percentage
 * viewed and the view count.
 */
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
    public class AnalyticsViewer
    {
        public string ObsaDexId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public decimal PercentViewed { get; set; }
        public int ViewCount { get; set; }
    }
}
