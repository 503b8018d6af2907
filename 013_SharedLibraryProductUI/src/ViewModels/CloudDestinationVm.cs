using System;
using SharedLibrary.Product.UI.Interfaces;
using ObsaDex.CloudServices.Api.Apis.Errors;
using ObsaDex.CloudServices.Api.Apis.Library;
using ObsaDex.CloudServices.Api.Apis.Library.Model;

namespace SharedLibrary.Product.UI.ViewModels
{
	/// <summary>
	/// One of the user's destinations in a window's list. Selecting it lists its publish tree; when
	/// the service asks for new credentials, its control becomes a sign-in page instead.
	/// </summary>
	public class CloudDestinationVm : ViewModelBase
	{
		public delegate void AuthCredentialsUpdated();

		private readonly IServicesProvider _servicesProvider;
		private readonly IUiConfiguration _uiConfiguration;
		private readonly string _exportFileName;
		private readonly bool _isImporting;
		private AuthCredentialsUpdated _onAuthCredentialsUpdated;
		private DestinationControlVm _destinationControlVm;
		private bool _isSelected;

		/// <summary>
		/// exportFileName, when not null, fills the file name box; isImporting is handed to the
		/// destination control.
		/// </summary>
		public CloudDestinationVm(IServicesProvider servicesProvider, Destination destination, IUiConfiguration uiConfiguration, string exportFileName, bool isImporting)
		{
			_servicesProvider = servicesProvider;
			_uiConfiguration = uiConfiguration;
			_exportFileName = exportFileName;
			_isImporting = isImporting;
			Destination = destination;
			ResetAuthCredentialsDestinationControlVm();
		}

		public Destination Destination { get; private set; }

		public DestinationControlVm DestinationControlVm
		{
			get { return _destinationControlVm; }
			private set
			{
				if (_destinationControlVm == value) return;
				_destinationControlVm = value;
				OnPropertyChanged("DestinationControlVm");
			}
		}

		/// <summary>
		/// Becoming selected lists the destination's root publishes, once per control.
		/// </summary>
		public virtual bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value) return;
				_isSelected = value;
				OnPropertyChanged("IsSelected");
				if (_isSelected)
				{
					LoadPublishTree();
				}
			}
		}

		public FolderPublishVm CurrentFolderSelection
		{
			get { return CloudDestinationControlVm == null ? null : CloudDestinationControlVm.CurrentFolderSelection; }
		}

		public FilePublishVm CurrentFileSelection
		{
			get { return CloudDestinationControlVm == null ? null : CloudDestinationControlVm.CurrentFileSelection; }
		}

		public bool IsFolderSelected
		{
			get { return CurrentFolderSelection != null; }
		}

		public bool IsFileSelected
		{
			get { return CurrentFileSelection != null; }
		}

		public string ExportFileName
		{
			get { return CloudDestinationControlVm == null ? null : CloudDestinationControlVm.FileNameControlText; }
		}

		/// <summary>
		/// The window's handler runs once the user has signed in again on the sign-in page.
		/// </summary>
		public void SetAuthCredentialsDestinationControlVm(AuthCredentialsUpdated onAuthCredentialsUpdated)
		{
			_onAuthCredentialsUpdated = onAuthCredentialsUpdated;
		}

		/// <summary>
		/// Puts a fresh, unloaded publish tree control in place of whatever control is shown.
		/// </summary>
		public void ResetAuthCredentialsDestinationControlVm()
		{
			var control = new CloudDestinationControlVm(_isImporting, _uiConfiguration);
			if (_exportFileName != null)
			{
				control.FileNameControlText = _exportFileName;
			}
			DestinationControlVm = control;
		}

		private CloudDestinationControlVm CloudDestinationControlVm
		{
			get { return DestinationControlVm as CloudDestinationControlVm; }
		}

		private void LoadPublishTree()
		{
			var control = CloudDestinationControlVm;
			if (control == null) return;

			try
			{
				control.LoadRootPublishSummaries(_servicesProvider, Destination);
			}
			catch (UpdateAuthCredentialsException exception)
			{
				var updateAuthUri = (Uri)exception.Data[LibraryApi.UpdateAuthenticationUriKey];
				var updateAuthControl = new UpdateAuthCredentialsDestinationControlVm(updateAuthUri, Destination.AccountName, _servicesProvider.GetSignInToken());
				updateAuthControl.OnCredentialsUpdated += (sender, eventArgs) =>
				{
					if (_onAuthCredentialsUpdated != null) _onAuthCredentialsUpdated();
				};
				DestinationControlVm = updateAuthControl;
			}
		}
	}
}
