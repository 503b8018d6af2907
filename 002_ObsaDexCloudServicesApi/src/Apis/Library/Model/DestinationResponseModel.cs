using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Library.Model
{
    /// <summary>
    /// A destination as the library service sends it; its actions are still text.
    /// </summary>
    public class DestinationResponseModel
    {
        public string DestinationId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AccountName { get; set; }
        public string Logo { get; set; }
        public uint LogoScaleFactor { get; set; }
        public string BannerLogo { get; set; }
        public uint BannerLogoScaleFactor { get; set; }
        public List<string> ValidActions { get; set; }
        public Dictionary<string, string> Attributes { get; set; }
    }
}
