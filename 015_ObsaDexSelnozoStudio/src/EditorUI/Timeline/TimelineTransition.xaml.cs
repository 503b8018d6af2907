/*
 * Code-behind for a timeline transition view; its constructor only loads the XAML-defined content
 * through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    /// <summary>
    /// Interaction logic for timelinetransition.xaml
    /// </summary>
    public partial class TimelineTransition : CustomControls.TimelineMediaViewBase
    {
        public TimelineTransition()
        {
            InitializeComponent();
        }
    }
}
