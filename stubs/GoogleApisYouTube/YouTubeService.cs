// Stand-in for the Google.Apis.YouTube.v3 client (not served): the YouTube Data v3 service that
// YouTubeV3 creates, over the real Google.Apis core. Initializer.BaseUri points it at another server.
using System.Collections.Generic;
using Google.Apis.Services;

namespace Google.Apis.YouTube.v3
{
    public class YouTubeService : BaseClientService
    {
        public static class Scope
        {
            public static string Youtube = "https://www.googleapis.com/auth/youtube";
        }

        public YouTubeService(Initializer initializer)
            : base(initializer)
        {
            Videos = new VideosResource(this);
            VideoCategories = new VideoCategoriesResource(this);
        }

        public VideosResource Videos { get; private set; }
        public VideoCategoriesResource VideoCategories { get; private set; }

        public override string Name { get { return "youtube"; } }
        public override string BaseUri { get { return BaseUriOverride ?? "https://www.googleapis.com/youtube/v3/"; } }
        public override string BasePath { get { return "youtube/v3/"; } }
        public override string BatchUri { get { return BaseUri + "batch"; } }
        public override string BatchPath { get { return "batch"; } }
        public override IList<string> Features { get { return new string[0]; } }
    }
}
