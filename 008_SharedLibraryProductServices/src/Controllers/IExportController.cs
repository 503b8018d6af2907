/*
 * Declares starting a file export from either a WPF Window or a native window handle, reporting
 * through a product callback. Cancellation returns a bool.
 */
using System.Windows;
using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.Services.Controllers
{
    public interface IExportController
    {
        bool ExportFile( Window parentWindow, string fileToExport, IExportProductCallback exportProductCallback );
        bool ExportFile( System.IntPtr parentHandle, string fileToExport, IExportProductCallback exportProductCallback );
        bool CancelExport();
    }
}
