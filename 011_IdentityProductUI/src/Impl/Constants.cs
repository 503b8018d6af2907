/*
 * Internal defaults for the sign-in window's size and its bundled images.
 */
namespace Identity.Product.UI.Impl
{
	internal static class Constants
	{
		/// <summary>
		/// SignInViewModel copies these into WindowWidth and WindowHeight as initial values.
		/// </summary>
		public const int DefaultSignInWindowWidth = 430;
		public const int DefaultSignInWindowHeight = 480;
		/// <summary>
		/// These WPF pack URIs load images compiled as resources into the assembly named in each
		/// path.
		/// </summary>
		public const string DisconnectedImageUrl = "pack://application:,,,/Identity-UI-Res-Win;component/Images/disconnected.png";
		public const string ObsaDexImageUrl = "pack://application:,,,/Identity-UI-Res-Win;component/Images/obsadex.png";
		public const string UserImageUrl = "pack://application:,,,/Identity-UI-Res-Win;component/Images/user.png";
	}
}
