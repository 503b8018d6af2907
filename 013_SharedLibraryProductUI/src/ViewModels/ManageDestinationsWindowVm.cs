/*
 * Holds one CloudDestinationVm for each destination the services provider returns for the required
 * actions. LoadedControl shows either the selected entry's control or a new-destination page. The
 * selection is not stored here but read back from the entries' IsSelected flags, so every command
 * that needs it depends on those flags being set. Closing is left to the host, which listens to
 * OnCloseWindow.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Backs the manage-destinations window: lists all the user's destinations, shows the selected
	/// one's control, and adds or removes destinations. The export window does the same over the
	/// destinations that take publishes.
	/// </summary>
	public class ManageDestinationsWindowVm : ViewModelBase
	{
		private readonly IServicesProvider _servicesProvider;
		private readonly IUiConfiguration _uiConfiguration;
		private readonly string _exportFileName;
		private readonly bool _isImporting;
		/// <summary>
		/// Passed unchanged to GetUserDestinations; the public constructor passes no actions, so
		/// this array is empty.
		/// </summary>
		private readonly DestinationAction[] _requiredSupportedActions;
		private DestinationControlVm _loadedControl;
		private bool _isADestinationSelected;
		private ICommand _cancelCommand;
		private ICommand _removeADestinationCommand;
		private ICommand _addADestinationCommand;
		private ICommand _destinationSelectedCommand;
		public event EventHandler OnCloseWindow;

		/// <summary>
		/// Builds the list with no file name, isImporting true and no required actions.
		/// </summary>
		public ManageDestinationsWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration)
			: this(servicesProvider, uiConfiguration, null, true)
		{
		}

		/// <summary>
		/// Lists the destinations that support all of requiredSupportedActions, each built with
		/// exportFileName and isImporting.
		/// </summary>
		protected ManageDestinationsWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration, string exportFileName, bool isImporting, params DestinationAction[] requiredSupportedActions)
		{
			_servicesProvider = servicesProvider;
			_uiConfiguration = uiConfiguration;
			_exportFileName = exportFileName;
			_isImporting = isImporting;
			_requiredSupportedActions = requiredSupportedActions;
			Destinations = new ObservableCollection<CloudDestinationVm>();

			RefreshDestinations();

			// With no destinations at all, the new-destination page opens straight away.
			if (Destinations.Count == 0)
				AddADestination();
		}

		public ObservableCollection<CloudDestinationVm> Destinations { get; private set; }

		public DestinationControlVm LoadedControl
		{
			get { return _loadedControl; }
			set
			{
				if (_loadedControl == value) return;
				_loadedControl = value;
				OnPropertyChanged("LoadedControl");
			}
		}

		public bool IsADestinationSelected
		{
			get { return _isADestinationSelected; }
			set
			{
				if (_isADestinationSelected == value) return;
				_isADestinationSelected = value;
				OnPropertyChanged("IsADestinationSelected");
			}
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(CloseWindow)); }
		}

		public ICommand RemoveADestinationCommand
		{
			get { return _removeADestinationCommand ?? (_removeADestinationCommand = new RelayCommand(RemoveADestination)); }
		}

		public ICommand AddADestinationCommand
		{
			get { return _addADestinationCommand ?? (_addADestinationCommand = new RelayCommand(AddADestination)); }
		}

		public ICommand DestinationSelectedCommand
		{
			get { return _destinationSelectedCommand ?? (_destinationSelectedCommand = new RelayCommand(DestinationSelected)); }
		}

		public void RefreshDestinations()
		{
			RefreshDestinations(null, null);
		}

		public void RefreshDestinations(object sender, EventArgs eventArgs)
		{
			// The old entries and their controls are discarded, so the shown control and the
			// selection flag are cleared along with them.
			Destinations.Clear();
			LoadedControl = null;
			IsADestinationSelected = false;

			foreach (var destination in _servicesProvider.GetUserDestinations(_requiredSupportedActions))
			{
				var cloudDestination = new CloudDestinationVm(_servicesProvider, destination, _uiConfiguration, _exportFileName, _isImporting);
				// Runs after the user signs in again on an entry's sign-in page. The entry gets a
				// fresh tree control, and IsSelected goes false and then true so that the root
				// publishes are listed again; setting it to true alone would be ignored, because
				// the entry is still selected. LoadedControl is then pointed at the new control,
				// since the old sign-in control is still the one shown.
				CloudDestinationVm.AuthCredentialsUpdated onAuthCredentialsUpdated = () =>
				{
					cloudDestination.ResetAuthCredentialsDestinationControlVm();
					cloudDestination.IsSelected = false;
					cloudDestination.IsSelected = true;
					LoadedControl = cloudDestination.DestinationControlVm;
				};
				cloudDestination.SetAuthCredentialsDestinationControlVm(onAuthCredentialsUpdated);
				Destinations.Add(cloudDestination);
			}
		}

		public void CloseWindow()
		{
			if (OnCloseWindow != null)
				OnCloseWindow(this, new EventArgs());
		}

		/// <summary>
		/// Finds the chosen entry from the IsSelected flags, so an entry's flag must already be
		/// true when this command runs.
		/// </summary>
		private void DestinationSelected()
		{
			IsADestinationSelected = true;
			LoadedControl = GetSelectedDestination().DestinationControlVm;
		}

		private void AddADestination()
		{
			// Any selected entry is deselected first, so GetSelectedDestination returns null while
			// the new-destination page is shown.
			var selectedDestination = GetSelectedDestination();
			if (selectedDestination != null)
			{
				selectedDestination.IsSelected = false;
				IsADestinationSelected = false;
			}

			// A page that is already shown is kept rather than rebuilt.
			if (LoadedControl is NewDestinationControlVm)
				return;

			var control = new NewDestinationControlVm(_servicesProvider.GetApiBaseUrl(), _servicesProvider.GetSignInToken());
			// A newly added destination rebuilds the list, and that rebuild also clears
			// LoadedControl, which closes this page.
			control.OnNewDestinationAdded += RefreshDestinations;
			LoadedControl = control;
		}

		private void RemoveADestination()
		{
			var selectedDestination = GetSelectedDestination();

			var result = MessageBox.Show(
				Resources.Resources.RemoveADestinationConfirmationText,
				Resources.Resources.RemoveADestinationMessageTitle,
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);
			if (result != MessageBoxResult.Yes)
				return;

			// The service call comes first; if it throws, the local entry and the shown control
			// stay as they were.
			_servicesProvider.RemoveDestination(selectedDestination.Destination);
			LoadedControl = null;
			Destinations.Remove(selectedDestination);
			IsADestinationSelected = false;
		}

		protected CloudDestinationVm GetSelectedDestination()
		{
			// The first selected entry wins, and the result is null when none is selected, for
			// example right after a refresh.
			return Destinations.FirstOrDefault(x => x.IsSelected);
		}
	}
}
