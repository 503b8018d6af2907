using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.Interfaces
{
	/// <summary>
	/// Receive notification of share product events during share.
	/// Register an instance of this interface with UploadProduct.Share().
	/// </summary>
	public interface IShareProductCallback
	{
		/// <summary>
		/// Notification of which destination/folder name was selected.
		/// </summary>
		void OnShareLocationSelected(IUploadLocation uploadLocation);

		/// <summary>
		/// Notification that a share has started.
		/// </summary>
		void OnShareStarted(string targetFileName);
		
		/// <summary>
		/// Notification of the share progress percentage (0-100).
		/// </summary>
		void OnShareProgressChanged(string targetFileName, int progressPercentage);

		/// <summary>
		/// Notification that the share is successfully complete.
		/// </summary>
		void OnShareComplete(string targetFileName, string shareUrl);

		/// <summary>
		/// Notification that the operation was canceled before completion.
		/// </summary>
		void OnShareCancel(string targetFileName);
	}
}
