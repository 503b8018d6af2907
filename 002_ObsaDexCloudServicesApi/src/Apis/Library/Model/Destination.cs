using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A place in the library that the user can list, share or publish to.
    /// </summary>
    public class Destination
    {
        public string DestinationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AccountName { get; set; }
        public string Logo { get; set; }
        public uint LogoScaleFactor { get; set; }
        public string BannerLogo { get; set; }
        public uint BannerLogoScaleFactor { get; set; }
        public List<DestinationAction> ValidActions { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}
