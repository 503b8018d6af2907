using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A page of publishes as the library service sends it.
    /// </summary>
    public class PublishListingResponseModel
    {
        public string DestinationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AccountName { get; set; }
        public string Logo { get; set; }
        public List<string> ValidActions { get; set; }
        public List<PublishSummaryResponseModel> Publishes { get; set; }
        public int? NextPageStartIndex { get; set; }
    }
}
