namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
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

        /// <summary>
        /// While the marker is renamed, its text is shown in the box for editing.
        /// </summary>
        private void RenameBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (RenameBox.IsVisible)
            {
                RenameBox.Text = ((MarkerViewModel)DataContext).Text;
                RenameBox.Focus();
                RenameBox.SelectAll();
            }
        }

        /// <summary>
        /// Enter commits the new text, Escape drops it; leaving the box commits it too.
        /// </summary>
        private void RenameBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                EndRenaming(e.Key == Key.Enter);
                e.Handled = true;
            }
        }

        private void RenameBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            EndRenaming(true);
        }

        private void EndRenaming(bool commit)
        {
            MarkerViewModel row = (MarkerViewModel)DataContext;
            if (!row.IsRenaming) return;
            if (commit && row.RenameCommand.CanExecute(RenameBox.Text))
            {
                row.RenameCommand.Execute(RenameBox.Text);
            }
            row.IsRenaming = false;
        }
    }
}
