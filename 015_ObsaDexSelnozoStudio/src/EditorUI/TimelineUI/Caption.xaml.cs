namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Caption.xaml
    /// </summary>
    public partial class Caption : UserControl
    {
        /// <summary>
        /// This control has no behavior of its own beyond loading its markup.
        /// </summary>
        public Caption()
        {
            InitializeComponent();
        }
    }
}
