using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// The top of a destination's publish tree; its children are the destination's own publishes.
	/// </summary>
	public class PublishTreeRootVm : PublishTreeItemVm
	{
		public PublishTreeRootVm(IServicesProvider servicesProvider, Destination destination, IUiConfiguration uiConfiguration)
			: base(servicesProvider, destination, uiConfiguration, null)
		{
		}

		protected override PublishListing ListPublishes()
		{
			return ServicesProvider.ListPublishes(Destination);
		}
	}
}
