/*
 * Code-behind for a Grid subclass whose children are built from its XAML markup by
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    public partial class TimelineTracksContainer : Grid
    {
        public TimelineTracksContainer()
        {
            InitializeComponent();
        }
    }
}
