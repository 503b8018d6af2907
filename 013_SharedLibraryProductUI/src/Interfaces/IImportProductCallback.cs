using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.Interfaces
{
	/// <summary>
	/// Receive notification of import product events during import
	/// Register an instance of this interface with UploadProduct.Import()
	/// </summary>
	public interface IImportProductCallback
	{
		/// <summary>
		/// Notification that an import has started
		/// </summary>
		void OnImportStarted(string originalFileName);
		
		/// <summary>
		/// Notification of the import progress percentage (0-100)
		/// </summary>
		void OnImportProgressChanged(string originalFileName, int progressPercentage);

		/// <summary>
		/// Notification that the import is complete.
		/// </summary>
		void OnImportComplete(string originalFileName, string tempImportedFilePath);

		/// <summary>
		/// Notification that the import has been canceled.
		/// </summary>
		void OnImportCancel(string originalFileName);
	}
}
