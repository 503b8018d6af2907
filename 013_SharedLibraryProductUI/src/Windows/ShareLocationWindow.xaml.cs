/*
 * Code-behind that sets the given share-location view model as DataContext before
 * InitializeComponent, so XAML bindings resolve against it.
 */
using System.Windows;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Windows
{
	public partial class ShareLocationWindow
	{
		public ShareLocationWindow(ShareLocationWindowVm viewModel)
		{
			ViewModel = viewModel;
			InitializeComponent();
		}

		public ShareLocationWindowVm ViewModel
		{
			get { return (ShareLocationWindowVm) DataContext; }
			private set { DataContext = value; }
		}

	}
}
