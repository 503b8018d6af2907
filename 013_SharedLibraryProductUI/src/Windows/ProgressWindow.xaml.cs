/*
 * Code-behind that sets the given progress view model as DataContext before InitializeComponent,
 * so XAML bindings resolve against it.
 */
using System.Windows;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Windows
{
	public partial class ProgressWindow
	{
		public ProgressWindow(ProgressWindowVm viewModel)
		{
			ViewModel = viewModel;
			InitializeComponent();
		}

		public ProgressWindowVm ViewModel
		{
			get { return (ProgressWindowVm) DataContext; }
			private set { DataContext = value; }
		}
		
	}
}
