using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// A file publish in the tree; it has no children.
	/// </summary>
	public class FilePublishVm : PublishTreeItemVm
	{
		public FilePublishVm(PublishSummary publishSummary, PublishTreeItemVm parent)
			: base(null, null, null, parent)
		{
			PublishSummary = publishSummary;
		}

		public PublishSummary PublishSummary { get; private set; }

		public string FileName
		{
			get { return PublishSummary.FileName; }
		}

		protected override PublishListing ListPublishes()
		{
			return null;
		}
	}
}
