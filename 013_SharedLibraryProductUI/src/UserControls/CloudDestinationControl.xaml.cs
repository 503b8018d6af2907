/*
 * Code-behind whose ViewModel casts DataContext to CloudDestinationControlVm. It returns null
 * while unset and throws for another type.
 */
using System.Windows;
using System.Windows.Controls;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.UserControls
{
	public partial class CloudDestinationControl
	{
		public CloudDestinationControl()
		{
			InitializeComponent();
		}

		public CloudDestinationControlVm ViewModel
		{
			get
			{
				return (CloudDestinationControlVm)DataContext;
			}
		}
	}
}
