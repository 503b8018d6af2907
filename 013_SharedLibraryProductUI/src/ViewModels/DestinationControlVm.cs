/*
 * Base view model for destination controls. It holds two URI path constants and a helper that uses
 * WinINet's InternetSetOption to stop cookies from being persisted.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// This is a base class for all the different destination controls
	/// </summary>
	public class DestinationControlVm : ViewModelBase
	{
		public const string DestinationShowUriComponent = "/Destinations/Show";
		public const string DestinationListUriComponent = "Destinations/List";

		private const int InternetOptionSuppressBehavior = 81;   //INTERNET_OPTION_SUPPRESS_BEHAVIOR
		private const int InternetSuppressCookiePersist = 3;     //INTERNET_SUPPRESS_COOKIE_PERSIST

		[DllImport("wininet.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern Boolean InternetSetOption(IntPtr hInternet, Int32 dwOption, IntPtr lpBuffer, Int32 dwBufferLength);

		/// <summary>
		/// Allocates an unmanaged int, writes the suppress flag into it, and passes it with a null
		/// handle so the option applies to the whole process. The buffer is freed afterwards.
		/// </summary>
		public static void SuppressCookiePersistence()
		{
			var lpBuf = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int32)));
			Marshal.StructureToPtr(InternetSuppressCookiePersist, lpBuf, true);
			InternetSetOption(IntPtr.Zero, InternetOptionSuppressBehavior, lpBuf, sizeof(Int32));
			Marshal.FreeCoTaskMem(lpBuf);
		}

	}
}
