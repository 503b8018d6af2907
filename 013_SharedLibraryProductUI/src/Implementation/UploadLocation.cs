using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.UI.Implementation
{
	/// <summary>
	/// Defines an upload location, either one that already exists, or one you'd like to create
	/// </summary>
	public class UploadLocation : IUploadLocation
	{
		public UploadLocation()
		{
		}

		/// <summary>
		/// All properties are plain strings and may be null. FileNameChecker copies each one and
		/// rewrites only TargetFileName.
		/// </summary>
		public string DestinationId { get; set; }

		public string PublishId { get; set; }

		public string TargetFolderName { get; set; }

		public string TargetFileName { get; set; }

		public string ShareUrl { get; set; }
	}
}
