using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v2;
using Google.Apis.Drive.v2.Data;

namespace DrariZo
{
	// Helper class that contains the constants
	// used for Google Drive access
	public class GoogleDriveDefines
	{
		public GoogleDriveDefines()
		{ }


		public static string CLIENT_IDENTIFIER = "YOUR_CLIENT_ID";
		public static string CLIENT_SECRET = "YOUR_CLIENT_SECRET";
		public static string GOOGLEDRIVE_SCOPE = DriveService.Scope.Drive;
		public static string YOUTUBE_SCOPE = "https://www.googleapis.com/auth/youtube";
		public static string EMAIL_SCOPE = "https://www.googleapis.com/auth/userinfo.email";

		/// <summary>
		/// Sent as the redirect when the sign-in URL is built. Callback URLs are recognized by this
		/// prefix.
		/// </summary>
		public static string REDIRECT_URI = "http://localhost";
		public static string SOLVOFEN_FOLDER_NAME = "ObsaDex";

		/// <summary>
		/// 256 * 1024 bytes, the same amount DownloadFile uses as its chunk size.
		/// </summary>
		public static int DOWNLOAD_BUFFER_SIZE = 262144; //256 * 1024;

		// Google's sign-in, token and API servers; a test or a bridge may point them elsewhere
		// before creating a GoogleDriveLib.
		public static string AUTHORIZATION_SERVER_URL = GoogleAuthConsts.OidcAuthorizationUrl;
		public static string TOKEN_SERVER_URL = GoogleAuthConsts.OidcTokenUrl;
		/// <summary>
		/// The trailing slash is needed because paths such as "drive/v2/" are appended directly.
		/// </summary>
		public static string GOOGLEAPIS_URL = "https://www.googleapis.com/";
 	}
}
