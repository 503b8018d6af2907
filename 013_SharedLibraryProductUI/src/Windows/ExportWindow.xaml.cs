/*
 * Code-behind for the export window: the given ExportWindowVm becomes DataContext before
 * InitializeComponent runs, so bindings built while loading the XAML already find it.
 */
using System.Windows;
using SharedLibrary.Product.UI.ViewModels;

namespace SharedLibrary.Product.UI.Windows
{
    /// <summary>
    /// Interaction logic for ExportWindow.xaml
    /// </summary>
    public partial class ExportWindow
    {
        public ExportWindow(ExportWindowVm viewModel)
        {
            ViewModel = viewModel;
            InitializeComponent();
        }

        public ExportWindowVm ViewModel
        {
            get { return (ExportWindowVm)DataContext; }
            private set { DataContext = value; }
        }
    }
}
