/*
 * Shows the export window modally over the host. When the user has picked a place, it hands the
 * file and that place to the base class's background publish and maps the publish callbacks onto
 * the product's export callback. The host gives either a WPF window or a native window handle as
 * the owner.
 */
using System;
using System.Windows;
using SharedLibrary.Product.Services.Configuration;
using SharedLibrary.Product.Services.Model;
using SharedLibrary.Product.UI.Interfaces;
using SharedLibrary.Product.UI.ViewModels;
using SharedLibrary.Product.UI.Windows;

namespace SharedLibrary.Product.Services.Controllers
{
    /// <summary>
    /// Asks the user where to export a file in the export window, then puts it there.
    /// </summary>
    public class ExportController : CloudController, IExportController
    {
        public ExportController(IProductConfiguration productConfiguration, IToken token)
            : base(productConfiguration, token)
        {
        }

        public ExportController(IProductConfiguration productConfiguration, string username, string password)
            : base(productConfiguration, username, password)
        {
        }

        public bool ExportFile(Window parentWindow, string fileToExport, IExportProductCallback exportProductCallback)
        {
            // IntPtr.Zero goes unused, because ShowDialog prefers a non-null window.
            return ExportFile(parentWindow, IntPtr.Zero, fileToExport, exportProductCallback);
        }

        public bool ExportFile(IntPtr parentHandle, string fileToExport, IExportProductCallback exportProductCallback)
        {
            return ExportFile(null, parentHandle, fileToExport, exportProductCallback);
        }

        public bool CancelExport()
        {
            // False only when this controller has never started a publish. Once one has started,
            // the result is true even after it has finished, because the cancellation source is
            // kept.
            return CancelPublish();
        }

        /// <summary>
        /// False when the user closes the window without choosing a place.
        /// </summary>
        private bool ExportFile(Window parentWindow, IntPtr parentHandle, string fileToExport, IExportProductCallback exportProductCallback)
        {
            var viewModel = new ExportWindowVm(LibraryClient, UiConfiguration, fileToExport);
            var window = new ExportWindow(viewModel);
            viewModel.OnCloseWindow += (sender, eventArgs) => window.Close();
            // Blocks until the window closes, either through the user or through the view model's
            // close request wired just above.
            ShowDialog(window, parentWindow, parentHandle);

            if (viewModel.UploadLocation == null) return false;

            // PublishFile returns at once, so true means the export has begun, not that it has
            // finished. The completion adapter drops the share address and reports only the file
            // name.
            PublishFile(fileToExport, viewModel.UploadLocation, exportProductCallback.OnExportStarted, exportProductCallback.OnExportProgressChanged,
                (targetFileName, shareUrl) => exportProductCallback.OnExportComplete(targetFileName), exportProductCallback.OnExportCancel);
            return true;
        }
    }
}
