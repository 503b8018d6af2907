namespace SharedLibrary.Product.UI.Interfaces
{
	/// <summary>
	/// Describes where a shared file went; it is handed to
	/// IShareProductCallback.OnShareLocationSelected, and every member has a setter even though the
	/// summaries say Get.
	/// </summary>
	public interface IUploadLocation
	{
		/// <summary>
		/// Get the cloud server destination ID.
		/// </summary>
		string DestinationId { get; set; }

		/// <summary>
		/// Get the ID of the publish destination/folder.
		/// </summary>
		string PublishId { get; set; }

		/// <summary>
		/// Get the name of the publish that is used for display.
		/// </summary>
		string TargetFolderName { get; set; }

		/// <summary>
		/// Get the name you supplied for the exported/published file.
		/// </summary>
		string TargetFileName { get; set; }

		/// <summary>
		/// Get the Url where your exported file can be found.
		/// </summary>
		string ShareUrl { get; set; }
	}
}
