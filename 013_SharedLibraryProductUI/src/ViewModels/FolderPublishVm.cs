using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// A folder publish in the tree; its children are the publishes nested in it.
	/// </summary>
	public class FolderPublishVm : PublishTreeItemVm
	{
		public FolderPublishVm(IServicesProvider servicesProvider, Destination destination, IUiConfiguration uiConfiguration, PublishSummary publishSummary, PublishTreeItemVm parent)
			: base(servicesProvider, destination, uiConfiguration, parent)
		{
			PublishSummary = publishSummary;
		}

		public PublishSummary PublishSummary { get; private set; }

		public string PublishSummaryTitle
		{
			get { return PublishSummary.Title; }
		}

		protected override PublishListing ListPublishes()
		{
			return ServicesProvider.ListNestedPublishes(Destination, PublishSummary);
		}
	}
}
