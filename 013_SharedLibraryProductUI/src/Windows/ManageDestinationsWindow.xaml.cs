/*
 * Code-behind for managing destinations. It sets the given view model as DataContext before
 * InitializeComponent, so bindings see it from the start.
 */
using System.Windows;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Windows
{
	public partial class ManageDestinationsWindow
	{
		public ManageDestinationsWindow(ManageDestinationsWindowVm viewModel)
		{
			ViewModel = viewModel;
			InitializeComponent();
		}

		public ManageDestinationsWindowVm ViewModel
		{
			get { return (ManageDestinationsWindowVm)DataContext; }
			private set { DataContext = value; }
		}
	}
}
