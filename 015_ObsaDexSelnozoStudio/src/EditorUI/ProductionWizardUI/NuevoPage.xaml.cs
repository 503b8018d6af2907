/*
 * Hosts a wizard page that wraps the supplied INuevo in a NuevoViewModel and makes it the page's
 * data context, so the page's bindings read from that view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using System.Windows.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI
{
    public partial class NuevoPage : AdornerDecorator
    {
        public NuevoPage(INuevo nuevo)
        {
            InitializeComponent();

            // Goes through the ViewModel setter, so the new view model is stored only in
            // DataContext and not in a separate field.
            ViewModel = new NuevoViewModel(nuevo);
        }
        
        public NuevoViewModel ViewModel
        {
            get
            {
                // Yields null if DataContext has since been replaced by something that is not a
                // NuevoViewModel.
                return DataContext as NuevoViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

    }
}
