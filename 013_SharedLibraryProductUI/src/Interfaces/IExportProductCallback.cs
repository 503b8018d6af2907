using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.Interfaces
{
	/// <summary>
	/// Receive notification of export product events during export
	/// Register an instance of this interface with UploadProduct.Export()
	/// </summary>
	public interface IExportProductCallback
	{
		/// <summary>
		/// Notification that an upload has started
		/// </summary>
		void OnExportStarted(string targetFileName);
		
		/// <summary>
		/// Notification of the upload progress percentage (0-100)
		/// </summary>
		void OnExportProgressChanged(string targetFileName, int progressPercentage);

		/// <summary>
		/// Notification that the upload is complete.
		/// </summary>
		void OnExportComplete(string targetFileName);

		/// <summary>
		/// Notification that the export has been canceled.
		/// </summary>
		void OnExportCancel(string targetFileName);
	}
}
