/*
 * Declares starting an import from either a WPF Window or a native window handle with a product
 * callback. Cancellation returns nothing.
 */
using System.Windows;
using SharedLibrary.Product.UI.Interfaces;

namespace SharedLibrary.Product.Services.Controllers
{
    public interface IImportController
    {
        bool ImportFile( Window parentWindow, IImportProductCallback importProductCallback );
        bool ImportFile( System.IntPtr parentHandle, IImportProductCallback importProductCallback );
        void CancelImport();
    }
}
