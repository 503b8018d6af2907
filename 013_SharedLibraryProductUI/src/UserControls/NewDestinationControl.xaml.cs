/*
 * Code-behind whose ViewModel casts DataContext to NewDestinationControlVm. It returns null while
 * unset and throws otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.UserControls
{
	public partial class NewDestinationControl
	{
		public NewDestinationControl()
		{
			InitializeComponent();
		}

		public NewDestinationControlVm ViewModel
		{
			get
			{
				return (NewDestinationControlVm)DataContext;
			}
		}
	}
}
