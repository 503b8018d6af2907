namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows.Controls;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;

    /// <summary>
    /// Interaction logic for MediaMarker.xaml
    /// </summary>
    public partial class MediaMarker : UserControl
    {
        public MediaMarker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opening the context menu ends renaming. This requires the DataContext to be a
        /// MarkerViewModel.
        /// </summary>
        private void MarkerGridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            MarkerViewModel row = this.DataContext as MarkerViewModel;
            row.IsRenaming = false;
        }
    }
}
