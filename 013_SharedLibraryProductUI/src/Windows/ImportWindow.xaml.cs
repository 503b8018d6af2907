/*
 * Code-behind that sets the given import view model as DataContext before InitializeComponent, so
 * XAML bindings resolve against it.
 */
using System.Windows;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Windows
{
	public partial class ImportWindow
	{
		public ImportWindow(ImportWindowVm viewModel)
		{
			ViewModel = viewModel;
			InitializeComponent();
		}

		public ImportWindowVm ViewModel
		{
			get { return (ImportWindowVm) DataContext; }
			private set { DataContext = value; }
		}

	}
}
