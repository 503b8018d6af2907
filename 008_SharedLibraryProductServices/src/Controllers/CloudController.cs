using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using ObsaDex.CloudServices.Api.Apis.Library.Model;
using ObsaDex.CloudServices.Api.Clients.Upload;
using SharedLibrary.Product.Services.Clients;
using SharedLibrary.Product.Services.Configuration;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.UI.Implementation;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.ViewModels;
using SharedLibrary.Product.UI.Windows;

namespace SharedLibrary.Product.Services.Controllers
{
    /// <summary>
    /// What the export, import and share controllers share: the library client for the product's
    /// target server, showing their windows over the host's window, the progress window, and
    /// putting a file in a destination.
    /// </summary>
    public abstract class CloudController
    {
        private const int JobPollIntervalMilliseconds = 1000;

        private readonly IProductConfiguration _productConfiguration;
        private CancellationTokenSource _publishCancellation;
        private ProgressWindow _progressWindow;

        /// <summary>
        /// Requests are signed with the user's token.
        /// </summary>
        protected CloudController(IProductConfiguration productConfiguration, IToken token)
            : this(productConfiguration, ConfigurationHelper.MakeServerConfigurationFactory(productConfiguration.TargetServer), token)
        {
        }

        /// <summary>
        /// The user's name and password are traded for a token.
        /// </summary>
        protected CloudController(IProductConfiguration productConfiguration, string username, string password)
            : this(productConfiguration, ConfigurationHelper.MakeServerConfigurationFactory(productConfiguration.TargetServer, username, password), null)
        {
        }

        /// <summary>
        /// The windows show in the product's language on the thread that makes the controller.
        /// </summary>
        private CloudController(IProductConfiguration productConfiguration, IServerConfigurationFactory serverConfigurationFactory, IToken token)
        {
            _productConfiguration = productConfiguration;
            LibraryClient = new LibraryClient(serverConfigurationFactory.MakeServerConfiguration(), token);
            ConfigurationHelper.SetCurrentUiCulture(UiConfiguration.LanguageCode);
        }

        protected LibraryClient LibraryClient { get; private set; }

        protected IUiConfiguration UiConfiguration
        {
            get { return _productConfiguration.UiConfiguration; }
        }

        /// <summary>
        /// Shows the window modally, owned by the host's WPF window when one is given, else by its
        /// native window handle.
        /// </summary>
        protected static void ShowDialog(Window window, Window parentWindow, IntPtr parentHandle)
        {
            if (parentWindow != null)
            {
                window.Owner = parentWindow;
            }
            else
            {
                new WindowInteropHelper(window).Owner = parentHandle;
            }
            window.ShowDialog();
        }

        /// <summary>
        /// Shows the progress window when the product wants one; its cancel button runs cancel.
        /// </summary>
        protected void ShowProgressWindow(string description, Action cancel)
        {
            if (!UiConfiguration.ShowProgressWindows) return;

            var viewModel = new ProgressWindowVm(description);
            viewModel.OnCancel += (sender, eventArgs) => cancel();
            _progressWindow = new ProgressWindow(viewModel);
            _progressWindow.Show();
        }

        /// <summary>
        /// May be called from any thread.
        /// </summary>
        protected void UpdateProgressWindow(string description)
        {
            var window = _progressWindow;
            if (window != null)
                window.Dispatcher.BeginInvoke(new Action(() => window.ViewModel.Description = description));
        }

        protected void CloseProgressWindow()
        {
            var window = _progressWindow;
            _progressWindow = null;
            if (window != null)
                window.Dispatcher.BeginInvoke(new Action(window.Close));
        }

        /// <summary>
        /// In the background, uploads the file to storage under the location's file name (given
        /// the source's extension), puts it in the location's destination and folder, and follows
        /// the job until it is complete or failed. A complete job's address becomes the location's
        /// ShareUrl and goes to completed; a failure or a cancel goes to cancelled. The callbacks
        /// run on a background thread.
        /// </summary>
        protected void PublishFile(string fileToPublish, IUploadLocation uploadLocation, Action<string> started,
            Action<string, int> progressChanged, Action<string, string> completed, Action<string> cancelled)
        {
            var cancellation = _publishCancellation = new CancellationTokenSource();
            var targetFileName = FileNameChecker.EnsureDestinationFileExtensionMatchesSource(uploadLocation.TargetFileName, fileToPublish);
            EventHandler<UploadProgressEventArgs> onUploadProgress = (sender, eventArgs) =>
            {
                var percentage = eventArgs.TotalBytes == 0 ? 100 : (int)(eventArgs.BytesSent * 100 / eventArgs.TotalBytes);
                UpdateProgressWindow(string.Format(UI.Resources.Resources.UploadProgressText, targetFileName, percentage));
                progressChanged(targetFileName, percentage);
            };
            LibraryClient.OnStorageUploadProgressChanged += onUploadProgress;

            started(targetFileName);
            ShowProgressWindow(string.Format(UI.Resources.Resources.UploadProgressText, targetFileName, 0), () => cancellation.Cancel());

            Task.Run(() =>
            {
                var storedFile = LibraryClient.UploadFileToStorageAsync(fileToPublish, targetFileName, false, cancellation.Token).Result;
                var createJobResponse = LibraryClient.PutFileInDestination(storedFile, uploadLocation.DestinationId, uploadLocation.PublishId);
                var job = LibraryClient.GetJobUpdate(createJobResponse);
                while (job != null && job.Status != "complete" && job.Status != "failed")
                {
                    cancellation.Token.ThrowIfCancellationRequested();
                    Thread.Sleep(JobPollIntervalMilliseconds);
                    job = LibraryClient.GetJobUpdate(createJobResponse);
                }
                return job;
            }).ContinueWith(publish =>
            {
                LibraryClient.OnStorageUploadProgressChanged -= onUploadProgress;
                CloseProgressWindow();
                if (publish.Status == TaskStatus.RanToCompletion && publish.Result != null && publish.Result.Status == "complete")
                {
                    uploadLocation.ShareUrl = publish.Result.Url;
                    completed(targetFileName, publish.Result.Url);
                }
                else
                {
                    cancelled(targetFileName);
                }
            });
        }

        /// <summary>
        /// Cancels the last file put in a destination; false when there was none.
        /// </summary>
        protected bool CancelPublish()
        {
            var cancellation = _publishCancellation;
            if (cancellation == null) return false;
            cancellation.Cancel();
            return true;
        }
    }
}
