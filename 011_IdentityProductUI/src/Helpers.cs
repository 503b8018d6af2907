using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UiResources = Identity.Product.UI.Resources.Resources;

namespace Identity.Product.UI
{
	/// <summary>
	/// Connection check and image loading used by the view models and behaviours.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// Tells whether a network connection is up; when it is not and showMessage is true, the
		/// user is told so.
		/// </summary>
		public static bool HaveInternetConnection(bool showMessage)
		{
			var connected = NetworkInterface.GetIsNetworkAvailable();
			if (!connected && showMessage)
			{
				MessageBox.Show(UiResources.NoConnectionMessage, UiResources.NoConnectionTitle);
			}
			return connected;
		}

		/// <summary>
		/// Loads the image at uri, or the one at defaultUri when uri is empty or cannot be loaded.
		/// </summary>
		public static ImageSource GetImageFromUri(string uri, string defaultUri)
		{
			if (!string.IsNullOrEmpty(uri))
			{
				try
				{
					return new BitmapImage(new Uri(uri));
				}
				catch (Exception exception)
				{
					Logging.Log.Exception(exception);
				}
			}
			return new BitmapImage(new Uri(defaultUri));
		}
	}
}
