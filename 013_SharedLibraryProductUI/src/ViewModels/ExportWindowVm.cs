using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SharedLibrary.Product.UI.Implementation;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// Backs the export window: lists the destinations that take publishes, and on export stores
	/// the chosen destination, folder and file name in UploadLocation and asks the host to close.
	/// UploadLocation stays null otherwise, which the caller treats as a cancel.
	/// </summary>
	public class ExportWindowVm : ViewModelBase
	{
		private readonly IServicesProvider _servicesProvider;
		private readonly IUiConfiguration _uiConfiguration;
		private readonly string _fileToExport;
		private DestinationControlVm _loadedControl;
		private bool _isADestinationSelected;
		private ICommand _cancelCommand;
		private ICommand _removeADestinationCommand;
		private ICommand _addADestinationCommand;
		private ICommand _exportCommand;
		private ICommand _destinationSelectedCommand;
		public event EventHandler OnCloseWindow;

		public ExportWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration, string fileToExport)
		{
			_servicesProvider = servicesProvider;
			_uiConfiguration = uiConfiguration;
			_fileToExport = fileToExport;
			UploadLocation = null;
			Destinations = new ObservableCollection<CloudDestinationVm>();

			RefreshDestinations();

			if (Destinations.Count == 0)
				AddADestination();
		}

		public IUploadLocation UploadLocation { get; private set; }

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

		public ICommand ExportCommand
		{
			get { return _exportCommand ?? (_exportCommand = new RelayCommand(Export)); }
		}

		public ICommand DestinationSelectedCommand
		{
			get { return _destinationSelectedCommand ?? (_destinationSelectedCommand = new RelayCommand(DestinationSelected)); }
		}

		public void RefreshDestinations()
		{
			RefreshDestinations(null, null);
		}

		/// <summary>
		/// Signature matches an event handler so it can subscribe to OnNewDestinationAdded. Each
		/// entry's file name box starts with the exported file's name.
		/// </summary>
		public void RefreshDestinations(object sender, EventArgs eventArgs)
		{
			Destinations.Clear();
			LoadedControl = null;
			IsADestinationSelected = false;

			foreach (var destination in _servicesProvider.GetUserDestinations(DestinationAction.Publish))
			{
				var cloudDestination = new CloudDestinationVm(_servicesProvider, destination, _uiConfiguration, Path.GetFileNameWithoutExtension(_fileToExport), false);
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

		private void DestinationSelected()
		{
			IsADestinationSelected = true;
			LoadedControl = GetSelectedDestination().DestinationControlVm;
		}

		/// <summary>
		/// The checks run in order: connection, blank name, disk space, illegal name, then
		/// overwrite. The first one that fails stops the export and leaves the window open.
		/// </summary>
		private void Export()
		{
			if (!_servicesProvider.PingServer())
			{
				MessageBox.Show(Resources.Resources.ConnectionFailedErrorMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			var selectedDestination = GetSelectedDestination();
			if (string.IsNullOrWhiteSpace(selectedDestination.ExportFileName))
			{
				MessageBox.Show(Resources.Resources.EmptyFileNameMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			if (!DiskSpaceChecker.TempFolderHasSpaceForCopy(_fileToExport, 2))
			{
				MessageBox.Show(Resources.Resources.InsufficientDiskSpaceOperationErrorMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			if (FileNameChecker.IsFilenameIllegalDisplayErrorMessage(selectedDestination.ExportFileName))
				return;

			if (!FileNameChecker.CheckForExistingFileAndConfirmOverwrite(selectedDestination, _fileToExport))
				return;

			UploadLocation = new UploadLocation
			{
				DestinationId = selectedDestination.Destination.DestinationId,
				TargetFileName = selectedDestination.ExportFileName,
				PublishId = selectedDestination.IsFolderSelected ? selectedDestination.CurrentFolderSelection.PublishSummary.PublishId : string.Empty,
				TargetFolderName = selectedDestination.IsFolderSelected ? selectedDestination.CurrentFolderSelection.PublishSummaryTitle : string.Empty
			};
			CloseWindow();
		}

		private void AddADestination()
		{
			var selectedDestination = GetSelectedDestination();
			if (selectedDestination != null)
			{
				selectedDestination.IsSelected = false;
				IsADestinationSelected = false;
			}

			if (LoadedControl is NewDestinationControlVm)
				return;

			var control = new NewDestinationControlVm(_servicesProvider.GetApiBaseUrl(), _servicesProvider.GetSignInToken());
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

			_servicesProvider.RemoveDestination(selectedDestination.Destination);
			LoadedControl = null;
			Destinations.Remove(selectedDestination);
			IsADestinationSelected = false;
		}

		private CloudDestinationVm GetSelectedDestination()
		{
			return Destinations.FirstOrDefault(x => x.IsSelected);
		}
	}
}
