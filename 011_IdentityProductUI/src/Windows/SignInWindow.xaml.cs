using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using Identity.Product.UI.ViewModel;

namespace Identity.Product.UI.Windows
{
	/// <summary>
	/// The sign-in, trial, key-entry and registration window. The host sets a
	/// <see cref="SignInViewModel"/> as its DataContext and shows it as a dialog; the behaviours
	/// choose the first view and the dialog result.
	/// </summary>
	public partial class SignInWindow
	{
		public SignInWindow()
		{
			InitializeComponent();
			DataContextChanged += OnDataContextChanged;
		}

		private SignInViewModel ViewModel
		{
			get { return (SignInViewModel)DataContext; }
		}

		private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			var viewModel = e.NewValue as SignInViewModel;
			if (viewModel != null)
			{
				viewModel.PropertyChanged += OnViewModelPropertyChanged;
				ShowView(viewModel.CurrentViewState);
			}
		}

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "CurrentViewState")
			{
				ShowView(ViewModel.CurrentViewState);
			}
		}

		/// <summary>
		/// Shows the view named as the view state and hides the others.
		/// </summary>
		private void ShowView(string viewState)
		{
			foreach (FrameworkElement view in Views.Children)
			{
				view.Visibility = view.Name == viewState ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		private void OnClose(object sender, ExecutedRoutedEventArgs e)
		{
			Close();
		}

		private void OnPriorView(object sender, ExecutedRoutedEventArgs e)
		{
			ViewModel.CurrentViewState = ViewModel.PriorViewState;
		}

		private void OnCancelEnterKey(object sender, ExecutedRoutedEventArgs e)
		{
			KeyBox.Text = string.Empty;
			ViewModel.CurrentViewState = ViewModel.PriorViewState;
		}

		/// <summary>
		/// A link to "#Name" shows the view state of that name.
		/// </summary>
		private void OnInternalAnchor(object sender, ExecutedRoutedEventArgs e)
		{
			ViewModel.CurrentViewState = ((string)e.Parameter).TrimStart('#');
		}

		/// <summary>
		/// Hands the typed key to the controller; a refused key leaves the registered key as it was.
		/// </summary>
		private void OnUnlockClick(object sender, RoutedEventArgs e)
		{
			var registeredKey = ViewModel.Key;
			ViewModel.Key = KeyBox.Text;
			ViewModel.UnlockCommand.Execute(null);
			if (ViewModel.CurrentViewState == "EnterKeyViewState")
			{
				ViewModel.Key = registeredKey;
			}
		}

		/// <summary>
		/// Opens web links in the user's browser.
		/// </summary>
		private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			if (e.Uri.IsAbsoluteUri)
			{
				Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
			}
			e.Handled = true;
		}
	}
}
