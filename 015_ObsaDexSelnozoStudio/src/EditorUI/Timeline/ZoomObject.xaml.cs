/*
 * Code-behind for a user control; InitializeComponent loads its content from the paired XAML
 * markup.
 */
using System.Windows.Controls;


namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    public partial class ZoomObject : UserControl
    {
        public ZoomObject()
        {
            InitializeComponent();
        }
    }
}
