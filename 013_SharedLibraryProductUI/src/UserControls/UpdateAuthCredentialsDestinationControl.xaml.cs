/*
 * Code-behind for the credentials control. ViewModel casts DataContext to
 * UpdateAuthCredentialsDestinationControlVm, returning null while unset and throwing
 * InvalidCastException for another type.
 */
using System.Windows;
using System.Windows.Controls;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.UserControls
{
	public partial class UpdateAuthCredentialsDestinationControl
	{
		public UpdateAuthCredentialsDestinationControl()
		{
			InitializeComponent();
		}

		public UpdateAuthCredentialsDestinationControlVm ViewModel
		{
			get
			{
				return (UpdateAuthCredentialsDestinationControlVm)DataContext;
			}
		}

	}
}
