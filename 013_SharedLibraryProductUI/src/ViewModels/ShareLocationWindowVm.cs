/*
 * Drives the dialog in which the user picks a cloud destination, and optionally a folder within
 * it, in one of two modes. In select mode no file is given and only a location is recorded. In
 * share mode the location is the target for sharing a given file. The constructor fills
 * Destinations either with the entries matching a requested id or with every destination the
 * service provider returns. If the list ends up empty, it opens the add-destination panel.
 * Commands bound from the view call the private handlers, and the selected entry is whichever item
 * has IsSelected set. LoadedControl holds the panel shown for it. Select and Share both build an
 * UploadLocation and then raise OnCloseWindow, so a caller reads UploadLocation after closing; it
 * stays null when the dialog ends through Cancel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SharedLibrary.Product.UI.Implementation;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.Resources;

namespace SharedLibrary.Product.UI.ViewModels
{
    public class ShareLocationWindowVm : ViewModelBase
    {
        private readonly IServicesProvider _servicesProvider;
        private readonly IUiConfiguration _uiConfiguration;
        /// <summary>
        /// Null or whitespace puts the dialog in select mode. Otherwise it is the path of the file
        /// to share, also passed to the disk space and overwrite checks.
        /// </summary>
        private readonly string _fileToShare;
        private Brush _destinationsTitleBackground;
        private DestinationControlVm _loadedControl;
        private string _selectShareButtonText;
        private bool _isADestinationSelected;
        private ICommand _cancelCommand;
        private ICommand _removeADestinationCommand;
        private ICommand _addADestinationCommand;
        private ICommand _selectShareCommand;
        private ICommand _destinationSelectedCommand;
        /// <summary>
        /// The view model never closes anything itself; it only raises this event, so Cancel,
        /// Select and Share have no visible effect unless a listener is attached.
        /// </summary>
        public event EventHandler OnCloseWindow;

        public ShareLocationWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration, string destinationId = null, string fileToShare = null)
        {
            _servicesProvider = servicesProvider;
            _uiConfiguration = uiConfiguration;
            _fileToShare = fileToShare;

            // Starts null so a caller can tell a cancelled dialog from a completed one; only
            // Select and Share assign it.
            UploadLocation = null;
            DestinationsTitleBackground = new SolidColorBrush(uiConfiguration.HeaderColor);
            SelectShareButtonText = string.IsNullOrWhiteSpace(fileToShare) ? Resources.Resources.SelectButtonText : Resources.Resources.ShareButtonText;

            Destinations = new ObservableCollection<CloudDestinationVm>();
            LoadedControl = null;
            IsADestinationSelected = false;

            // With an id, only entries whose DestinationId equals it are listed and pre-selected,
            // so the dialog opens straight on that destination's panel. An id that matches nothing
            // leaves the list empty and falls through to the add-destination panel below.
            if (!string.IsNullOrWhiteSpace(destinationId))
            {
                // Uses the same action filter, DestinationShow and Unknown, as
                // RefreshDestinations.
                var destinations = _servicesProvider.GetUserDestinations(new[] { ObsaDex.CloudServices.Api.Apis.Library.Model.DestinationAction.DestinationShow, ObsaDex.CloudServices.Api.Apis.Library.Model.DestinationAction.Unknown });

                foreach (var destination in destinations.Where(destination => destination.DestinationId == destinationId))
                {
                    var cloudDestinationVm = new CloudDestinationVm(_servicesProvider, destination, _uiConfiguration, null, string.IsNullOrWhiteSpace(_fileToShare));
                    // When the entry reports updated credentials, its control is reset and
                    // IsSelected is set false then true, forcing a change even if it was already
                    // selected; then the fresh control is shown.
                    CloudDestinationVm.AuthCredentialsUpdated addNewAuthCredentialsDestinationControlVm = () =>
                    {
                        cloudDestinationVm.ResetAuthCredentialsDestinationControlVm();
                        cloudDestinationVm.IsSelected = false;
                        cloudDestinationVm.IsSelected = true;
                        LoadedControl = cloudDestinationVm.DestinationControlVm;
                    };
                    cloudDestinationVm.SetAuthCredentialsDestinationControlVm(addNewAuthCredentialsDestinationControlVm);
                    Destinations.Add(cloudDestinationVm);

                    // Destinations starts empty here, so index 0 is the first match. With
                    // duplicate ids, each later pass re-selects that same first entry.
                    Destinations[0].IsSelected = true;
                    DestinationSelected();
                }
            }
            else
            {
                RefreshDestinations();
            }

            // Covers both an account with no destinations and an unmatched id: with nothing to
            // choose, the add-destination panel is shown at once.
            if (Destinations.Count == 0)
                AddADestination();
        }

        public IUploadLocation UploadLocation { get; private set; }

        public Brush DestinationsTitleBackground
        {
            get { return _destinationsTitleBackground; }
            set
            {
                if (Equals(_destinationsTitleBackground, value)) return;
                _destinationsTitleBackground = value;
                OnPropertyChanged("DestinationsTitleBackground");
            }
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

        public string SelectShareButtonText
        {
            get { return _selectShareButtonText; }
            set
            {
                if (_selectShareButtonText == value) return;
                _selectShareButtonText = value;
                OnPropertyChanged("SelectShareButtonText");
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

        /// <summary>
        /// Shows the DestinationControlVm of the entry whose IsSelected is true; it expects one
        /// entry to be selected when the command fires.
        /// </summary>
        private void DestinationSelected()
        {
            var destination = GetSelectedDestination();
            IsADestinationSelected = true;
            LoadedControl = destination.DestinationControlVm;
        }

        /// <summary>
        /// The mode is fixed by _fileToShare at construction, matching the button text chosen
        /// there.
        /// </summary>
        private void SelectShare()
        {
            if (string.IsNullOrWhiteSpace(_fileToShare))
            {
                Select();
            }
            else
            {
                Share();
            }
        }

        /// <summary>
        /// Clears any current selection first. If the add panel is already loaded it is kept rather
        /// than rebuilt, so anything typed into it is not lost.
        /// </summary>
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

            // The new panel gets the API base URL and sign-in token from the service provider.
            var addDestinationVm = new NewDestinationControlVm(_servicesProvider.GetApiBaseUrl(), _servicesProvider.GetSignInToken());
            // After a destination is added, the whole list is reloaded from the server, which also
            // clears LoadedControl and any selection.
            addDestinationVm.OnNewDestinationAdded += RefreshDestinations;

            LoadedControl = addDestinationVm;
        }

        /// <summary>
        /// Asks for Yes/No confirmation first; any answer but Yes leaves the server and the list
        /// unchanged.
        /// </summary>
        private void RemoveADestination()
        {
            var selectedDestination = GetSelectedDestination();

            const MessageBoxButton buttons = MessageBoxButton.YesNo;
            const MessageBoxImage icon = MessageBoxImage.Question;
            string title = Resources.Resources.RemoveADestinationMessageTitle;
            string text = Resources.Resources.RemoveADestinationConfirmationText;

            var result = MessageBox.Show(text, title, buttons, icon);
            if (result != MessageBoxResult.Yes)
                return;

            // Removes the destination on the server before clearing the panel and dropping the
            // local entry.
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
            get
            {
                // Each command is created on first access and cached, so every binding gets the
                // same instance.
                return _cancelCommand ??
                       (_cancelCommand = new RelayCommand(Cancel));
            }
        }

        public ICommand RemoveADestinationCommand
        {
            get
            {
                return _removeADestinationCommand ??
                       (_removeADestinationCommand = new RelayCommand(RemoveADestination));
            }
        }

        public ICommand AddADestinationCommand
        {
            get
            {
                return _addADestinationCommand ??
                       (_addADestinationCommand = new RelayCommand(AddADestination));
            }
        }

        public ICommand SelectShareCommand
        {
            get
            {
                return _selectShareCommand ??
                       (_selectShareCommand = new RelayCommand(SelectShare));
            }
        }

        public ICommand DestinationSelectedCommand
        {
            get
            {
                return _destinationSelectedCommand ??
                       (_destinationSelectedCommand = new RelayCommand(DestinationSelected));
            }
        }

        /// <summary>
        /// Parameterless form for the constructor; the two-argument form matches the event
        /// signature so it can be attached to OnNewDestinationAdded.
        /// </summary>
        public void RefreshDestinations()
        {
            RefreshDestinations(null, null);
        }

        public void RefreshDestinations(object sender, EventArgs eventArgs)
        {
            // Everything is rebuilt from the server, so any selection and loaded control are
            // dropped. Entries are built in select mode only when no file is being shared, so
            // they match the dialog's mode.
            Destinations.Clear();
            LoadedControl = null;

            var destinations = _servicesProvider.GetUserDestinations(new[] { ObsaDex.CloudServices.Api.Apis.Library.Model.DestinationAction.DestinationShow, ObsaDex.CloudServices.Api.Apis.Library.Model.DestinationAction.Unknown });

            foreach (var destination in destinations)
            {
                var cloudDestinationVm = new CloudDestinationVm(_servicesProvider, destination, _uiConfiguration, null, string.IsNullOrWhiteSpace(_fileToShare));
                CloudDestinationVm.AuthCredentialsUpdated addNewAuthCredentialsDestinationControlVm = () =>
                {
                    cloudDestinationVm.ResetAuthCredentialsDestinationControlVm();
                    cloudDestinationVm.IsSelected = false;
                    cloudDestinationVm.IsSelected = true;
                    LoadedControl = cloudDestinationVm.DestinationControlVm;
                };
                cloudDestinationVm.SetAuthCredentialsDestinationControlVm(addNewAuthCredentialsDestinationControlVm);
                Destinations.Add(cloudDestinationVm);
            }
        }

        public void CloseWindow()
        {
            // Without subscribers there is nothing to raise, so the null check skips the call.
            if (OnCloseWindow != null) OnCloseWindow(this, new EventArgs());
        }

        /// <summary>
        /// Returns the first entry with IsSelected set, or null when none is.
        /// </summary>
        private CloudDestinationVm GetSelectedDestination()
        {
            return Destinations.FirstOrDefault(x => x.IsSelected);
        }

        /// <summary>
        /// Fails with an error message if the server does not answer the ping; otherwise records
        /// the chosen destination and closes.
        /// </summary>
        private void Select()
        {
            if (!_servicesProvider.PingServer())
            {
                MessageBox.Show(Resources.Resources.ConnectionFailedErrorMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var selectedDestination = GetSelectedDestination();
            // TargetFileName is empty because select mode only picks a location, not a file name.
            IUploadLocation uploadLocation = new UploadLocation
            {
                DestinationId = selectedDestination.Destination.DestinationId, 
                TargetFileName = string.Empty
            };
            // Folder data comes from the entry's current folder selection; with none chosen, both
            // PublishId and TargetFolderName are empty strings.
            if (selectedDestination.CurrentFolderSelection != null)
            {
                uploadLocation.PublishId = selectedDestination.CurrentFolderSelection.PublishSummary.PublishId;
                uploadLocation.TargetFolderName = selectedDestination.CurrentFolderSelection.PublishSummaryTitle;
            }
            else
            {
                uploadLocation.PublishId = string.Empty;
                uploadLocation.TargetFolderName = string.Empty;
            }
            UploadLocation = uploadLocation;
            CloseWindow();
        }

        /// <summary>
        /// Runs its checks in order and stops at the first that fails. The checks are, in turn:
        /// server reachable, export file name not blank, temporary folder space, FileNameChecker's
        /// legality test, and overwrite confirmation. Only when every check passes is
        /// UploadLocation set and the window closed.
        /// </summary>
        private void Share()
        {
            if (!_servicesProvider.PingServer())
            {
                MessageBox.Show(Resources.Resources.ConnectionFailedErrorMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var selectedDestination = GetSelectedDestination();
            // The blank-name check runs before the file name is passed to FileNameChecker.
            if (string.IsNullOrWhiteSpace(selectedDestination.ExportFileName))
            {
                MessageBox.Show(Resources.Resources.EmptyFileNameMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (!DiskSpaceChecker.TempFolderHasSpaceForCopy(_fileToShare, 2))
            {
                MessageBox.Show(Resources.Resources.InsufficientDiskSpaceOperationErrorMessage, Resources.Resources.ExportFileMessageBoxTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            if (FileNameChecker.IsFilenameIllegalDisplayErrorMessage(selectedDestination.ExportFileName))
                return;

            if (!FileNameChecker.CheckForExistingFileAndConfirmOverwrite(selectedDestination, _fileToShare))
                return;

            IUploadLocation uploadLocation = new UploadLocation
            {
                DestinationId = selectedDestination.Destination.DestinationId,
                TargetFileName = selectedDestination.ExportFileName
            };
            // Same folder rule as Select: no folder selection gives empty PublishId and
            // TargetFolderName.
            if (selectedDestination.CurrentFolderSelection != null)
            {
                uploadLocation.PublishId = selectedDestination.CurrentFolderSelection.PublishSummary.PublishId;
                uploadLocation.TargetFolderName = selectedDestination.CurrentFolderSelection.PublishSummaryTitle;
            }
            else
            {
                uploadLocation.PublishId = string.Empty;
                uploadLocation.TargetFolderName = string.Empty;
            }
            UploadLocation = uploadLocation;
            CloseWindow();
        }
    }
}
