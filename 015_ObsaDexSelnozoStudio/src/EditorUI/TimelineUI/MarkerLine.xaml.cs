namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows.Controls;


    /// <summary>
    /// Interaction logic for MarkerLine.xaml
    /// </summary>
    public partial class MarkerLine : UserControl
    {
        /// <summary>
        /// This control has no behavior of its own beyond loading its markup.
        /// </summary>
        public MarkerLine()
        {
            InitializeComponent();
        }
    }
}
