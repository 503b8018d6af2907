using System.IO;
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
	public class ExportWindowVm : ManageDestinationsWindowVm
	{
		private readonly IServicesProvider _servicesProvider;
		private readonly string _fileToExport;
		private ICommand _exportCommand;

		/// <summary>
		/// Each entry's file name box starts with the exported file's name.
		/// </summary>
		public ExportWindowVm(IServicesProvider servicesProvider, IUiConfiguration uiConfiguration, string fileToExport)
			: base(servicesProvider, uiConfiguration, Path.GetFileNameWithoutExtension(fileToExport), false, DestinationAction.Publish)
		{
			_servicesProvider = servicesProvider;
			_fileToExport = fileToExport;
			UploadLocation = null;
		}

		public IUploadLocation UploadLocation { get; private set; }

		public ICommand ExportCommand
		{
			get { return _exportCommand ?? (_exportCommand = new RelayCommand(Export)); }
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
	}
}
