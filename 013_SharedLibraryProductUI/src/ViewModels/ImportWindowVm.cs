/*
 * Backs the import window. It lists the user's cloud destinations, lets the user pick one and a
 * file in it, and on import keeps that file's PublishDetail and raises OnCloseWindow. The
 * constructor fills Destinations through RefreshDestinations and opens the add-destination control
 * when the list is empty. Which destination is selected lives in each CloudDestinationVm's
 * IsSelected flag, read through GetSelectedDestination. After the window closes, the caller reads
 * PublishDetail, which is still null after Cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SharedLibrary.Product.UI.Implementation;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	public class ImportWindowVm : ViewModelBase
	{
		private readonly IServicesProvider _servicesProvider;
		private readonly IUiConfiguration _uiConfiguration;

		public ImportWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration)
		{
			_servicesProvider = servicesProvider;
			_uiConfiguration = uiConfiguration;
			// PublishDetail stays null until Import succeeds, so a null after closing means
			// nothing was chosen.
			PublishDetail = null;
			DestinationsTitleBackground = new SolidColorBrush(uiConfiguration.HeaderColor);
			Destinations = new ObservableCollection<CloudDestinationVm>();
			LoadedControl = null;
			IsADestinationSelected = false;

			RefreshDestinations();

			// The list must be refreshed first; a user with no destinations is then sent straight
			// to adding one.
			if (Destinations.Count == 0)
				AddADestination();
		}

		public PublishDetail PublishDetail { get; private set; }
		
		public Brush DestinationsTitleBackground
		{
			get
			{
				return _destinationsTitleBackground; 
			}
			set
			{
				// Equals stops a PropertyChanged event when the same brush is set again.
				if (Equals(_destinationsTitleBackground, value)) return;
				_destinationsTitleBackground = value;
				OnPropertyChanged("DestinationsTitleBackground");
			}
		} Brush _destinationsTitleBackground;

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
		} DestinationControlVm _loadedControl;

		public bool IsADestinationSelected
		{
			get { return _isADestinationSelected; }
			set
			{
				if (_isADestinationSelected == value) return;
				_isADestinationSelected = value;
				OnPropertyChanged("IsADestinationSelected");
			}
		} bool _isADestinationSelected;

		private void DestinationSelected()
		{
			var selectedDestination = GetSelectedDestination();
			IsADestinationSelected = true;
			// Shows the chosen destination's own control in the content area.
			LoadedControl = selectedDestination.DestinationControlVm;
		}
		
		private void Import()
		{
			var selectedDestination = GetSelectedDestination();
			// Returns with a message and keeps the window open so the user can still pick a file.
			if (!selectedDestination.IsFileSelected)
			{
				MessageBox.Show(
					Resources.Resources.NoImportFileSelectedMessage,
					Resources.Resources.ImportFileMessageBoxTitle,
					MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}

			// Full publish details for the selected file are fetched before the disk check, which
			// is passed these details and the value 2.
			var publishDetail = _servicesProvider.GetPublishDetail(selectedDestination.Destination, selectedDestination.CurrentFileSelection.PublishSummary);
			if (!Implementation.DiskSpaceChecker.TempFolderHasSpaceForCopy(publishDetail, 2))
			{
				MessageBox.Show(
					Resources.Resources.InsufficientDiskSpaceDownloadErrorMessage,
					Resources.Resources.ImportFileMessageBoxTitle,
					MessageBoxButton.OK,
					MessageBoxImage.Information);
				return;
			}

			// PublishDetail is set before CloseWindow, so OnCloseWindow handlers already see the
			// result.
			PublishDetail = publishDetail;
			CloseWindow();
		}
		
		private void AddADestination()
		{
			var selectedDestination = GetSelectedDestination();
			// Clears any selection so the list and the add-destination control are not active
			// together.
			if (selectedDestination != null)
			{
				selectedDestination.IsSelected = false;
				IsADestinationSelected = false;
			}

			// An add-destination control that is already loaded is kept, so clicking again does
			// not discard what was entered.
			if (LoadedControl is NewDestinationControlVm)
				return;

			var control = new NewDestinationControlVm(_servicesProvider.GetApiBaseUrl(), _servicesProvider.GetSignInToken());
			// A new destination rebuilds the list, which also sets LoadedControl to null and so
			// removes this control.
			control.OnNewDestinationAdded += RefreshDestinations;
			LoadedControl = control;
		}

		private void RemoveADestination()
		{
			var selectedDestination = GetSelectedDestination();

			var confirmRemoveDestinationMessageBox = MessageBox.Show(
				Resources.Resources.RemoveADestinationConfirmationText,
				Resources.Resources.RemoveADestinationMessageTitle,
				MessageBoxButton.YesNo,
				MessageBoxImage.Question);
			if (confirmRemoveDestinationMessageBox != MessageBoxResult.Yes)
				return;

			// The local entry is removed whatever RemoveDestination returns.
			_servicesProvider.RemoveDestination(selectedDestination.Destination);
			LoadedControl = null;
			Destinations.Remove(selectedDestination);
			IsADestinationSelected = false;
		}

		private void Cancel()
		{
			CloseWindow();
		}

		public ICommand CancelCommand
		{
			// Each command is created on first use and then reused.
			get { return _cancelCommand ?? (_cancelCommand = new RelayCommand(Cancel)); }
		} ICommand _cancelCommand;

		public ICommand RemoveADestinationCommand
		{
			get { return _removeADestinationCommand ?? (_removeADestinationCommand = new RelayCommand(RemoveADestination)); }
		} ICommand _removeADestinationCommand;

		public ICommand AddADestinationCommand
		{
			get { return _addADestinationCommand ?? (_addADestinationCommand = new RelayCommand(AddADestination)); }
		} ICommand _addADestinationCommand;

		public ICommand ImportCommand
		{
			get { return _importCommand ?? (_importCommand = new RelayCommand(Import)); }
		} ICommand _importCommand;

		public ICommand DestinationSelectedCommand
		{
			get { return _destinationSelectedCommand ?? (_destinationSelectedCommand = new RelayCommand(DestinationSelected)); }
		} ICommand _destinationSelectedCommand;

		public event EventHandler OnCloseWindow;

		public void RefreshDestinations() { RefreshDestinations(null, null); }

		public void RefreshDestinations(object sender, EventArgs eventArgs)
		{
			// Clearing LoadedControl as well leaves no control on screen for a destination that is
			// no longer listed.
			Destinations.Clear();
			LoadedControl = null;

			// Only destinations that support both GetPublish and GetStoredFiles are listed.
			foreach (var destination in _servicesProvider.GetUserDestinations(DestinationAction.GetPublish,
				DestinationAction.GetStoredFiles))
			{
				var cloudDestination = new CloudDestinationVm(_servicesProvider, destination, _uiConfiguration, null, true);
				// cloudDestination is declared inside the loop, so each callback refers to its own
				// destination. The callback resets the credentials control, sets IsSelected to
				// false and then true, and loads that destination's control.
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
			// With no subscriber nothing closes the window, so the event is raised only when one
			// exists.
			if (OnCloseWindow != null)
				OnCloseWindow.Invoke(this, new EventArgs());
		}

		private CloudDestinationVm GetSelectedDestination()
		{
			// Returns the first selected destination, or null when none is selected.
			return Destinations.FirstOrDefault(x => x.IsSelected);
		}
	}
}
