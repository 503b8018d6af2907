using Google.Apis.Auth.OAuth2;
using Google.Apis.YouTube.v3;

namespace YouTubeV3
{
    public class YouTubeDefines
    {
        /// <summary>
        /// 24 * 60 * 60 * 1000 = 86400000.
        /// </summary>
        public const int REQUEST_TIMEOUT = 86400000; // 24 hours in millisecs

        public static string CLIENT_IDENTIFIER = "YOUR_CLIENT_ID.apps.googleusercontent.com"; //Google API
        public static string CLIENT_SECRET = "YOUR_CLIENT_SECRET"; //Google API

        public static string DEVELOPER_TAG = "Selnozo841";

        public static string YOUTUBE_SCOPE = YouTubeService.Scope.Youtube;
        /// <summary>
        /// All three scopes are requested together when the authorization flow is built.
        /// </summary>
        public static string GOOGLEDRIVE_SCOPE = "https://www.googleapis.com/auth/drive";
        public static string EMAIL_SCOPE = "https://www.googleapis.com/auth/userinfo.email";

        /// <summary>
        /// Must match the redirect used in the code exchange and the prefix tested by
        /// StartsWithCallbackURL.
        /// </summary>
        public static string REDIRECT_URI = "http://localhost";

        public static string MP4_MIMETYPE = "video/mp4";
        public static string YOUTUBE_USER_QUERY = "https://gdata.youtube.com/feeds/api/users/default?v=2.1";
        public static string YOUTUBE_UPLOAD_URI = "http://uploads.gdata.youtube.com/feeds/api/users/default/uploads";
        public static string YOUTUBE_VIDEO_FEED = "http://gdata.youtube.com/feeds/api/videos/";

        /// <summary>
        /// Google's sign-in, token and API servers; a test or a bridge may point them, like the
        /// feeds above, elsewhere before creating a YouTube.
        /// </summary>
        public static string AUTHORIZATION_SERVER_URL = GoogleAuthConsts.OidcAuthorizationUrl;
        public static string TOKEN_SERVER_URL = GoogleAuthConsts.OidcTokenUrl;
        public static string GOOGLEAPIS_URL = "https://www.googleapis.com/";
        public static string VIDEO_ID_START = "video:";
        public static string VIDEO_URL_TEMPLATE = "http://www.youtube.com/watch?v=";
    }
}
