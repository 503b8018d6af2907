using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// One page of a destination's (or folder's) publishes; NextPageStartIndex is null on the last
    /// page.
    /// </summary>
    public class PublishListing
    {
        public string DestinationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AccountName { get; set; }
        public string Logo { get; set; }
        public List<DestinationAction> ValidActions { get; set; }
        public List<PublishSummary> Publishes { get; set; }
        public int? NextPageStartIndex { get; set; }
    }
}
