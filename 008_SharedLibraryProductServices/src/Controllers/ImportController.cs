/*
 * Shows the import window as a dialog and, if the user picked a published file, downloads it
 * asynchronously into the temp folder while a progress window and the caller's callback follow it.
 * Both public ImportFile overloads lead into one private method, one passing a WPF owner window
 * and the other a native owner handle. The WebClient of the running download is kept in a field so
 * CancelImport can stop it, and the completion handler clears that field. The callback hears of
 * the start, then each progress step, then either completion or cancellation.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using SharedLibrary.Product.Services.Configuration;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.ViewModels;
using SharedLibrary.Product.UI.Windows;

namespace SharedLibrary.Product.Services.Controllers
{
    /// <summary>
    /// Lets the user choose a file in the import window, then downloads it to the temp folder.
    /// </summary>
    public class ImportController : CloudController, IImportController
    {
        /// <summary>
        /// Holds the WebClient while a download runs and is null otherwise; CancelImport reads it,
        /// and the progress window's cancel action calls CancelImport.
        /// </summary>
        private WebClient _download;

        public ImportController(IProductConfiguration productConfiguration, IToken token)
            : base(productConfiguration, token)
        {
        }

        public ImportController(IProductConfiguration productConfiguration, string username, string password)
            : base(productConfiguration, username, password)
        {
        }

        public bool ImportFile(Window parentWindow, IImportProductCallback importProductCallback)
        {
            return ImportFile(parentWindow, IntPtr.Zero, importProductCallback);
        }

        public bool ImportFile(IntPtr parentHandle, IImportProductCallback importProductCallback)
        {
            return ImportFile(null, parentHandle, importProductCallback);
        }

        public void CancelImport()
        {
            // Reads the field once into a local, so the completion handler clearing it between the
            // null check and the call cannot cause a NullReferenceException.
            var download = _download;
            if (download != null) download.CancelAsync();
        }

        /// <summary>
        /// False when the user closes the window without choosing a file. A failed download is
        /// reported as a cancel.
        /// </summary>
        private bool ImportFile(Window parentWindow, IntPtr parentHandle, IImportProductCallback importProductCallback)
        {
            var viewModel = new ImportWindowVm(LibraryClient, UiConfiguration);
            var window = new ImportWindow(viewModel);
            viewModel.OnCloseWindow += (sender, eventArgs) => window.Close();
            ShowDialog(window, parentWindow, parentHandle);

            var publishDetail = viewModel.PublishDetail;
            if (publishDetail == null) return false;

            var originalFileName = publishDetail.FileName;
            // The file keeps its published name, so a published "plan.dwg" lands at the temp path
            // plus "plan.dwg".
            var tempImportedFilePath = Path.Combine(Path.GetTempPath(), originalFileName);
            // The WebClient is stored in the field before the download starts, so cancelling from
            // the progress window can reach it straight away.
            var download = _download = new WebClient();
            download.DownloadProgressChanged += (sender, eventArgs) =>
            {
                UpdateProgressWindow(string.Format(UI.Resources.Resources.DownloadProgressText, originalFileName, eventArgs.ProgressPercentage));
                importProductCallback.OnImportProgressChanged(originalFileName, eventArgs.ProgressPercentage);
            };
            download.DownloadFileCompleted += (sender, eventArgs) =>
            {
                // Cleared first, so a later CancelImport does nothing.
                _download = null;
                CloseProgressWindow();
                if (eventArgs.Error == null && !eventArgs.Cancelled)
                    importProductCallback.OnImportComplete(originalFileName, tempImportedFilePath);
                else
                    importProductCallback.OnImportCancel(originalFileName);
            };

            // The order matters: the callback hears of the start, the progress window opens at 0
            // percent, and only then does the download begin.
            importProductCallback.OnImportStarted(originalFileName);
            ShowProgressWindow(string.Format(UI.Resources.Resources.DownloadProgressText, originalFileName, 0), CancelImport);
            download.DownloadFileAsync(new Uri(publishDetail.DownloadUrl), tempImportedFilePath);
            // Returns as soon as the download has started; the outcome reaches the caller only
            // through the callback.
            return true;
        }
    }
}
