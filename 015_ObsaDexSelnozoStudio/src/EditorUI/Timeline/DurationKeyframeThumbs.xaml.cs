namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    using System.Windows.Controls;

    /// <summary>
    /// The drag thumbs of a zoom or cursor keyframe: its body moves the keyframe, its left and
    /// right edges drag the ends of its duration.
    /// </summary>
    public partial class DurationKeyframeThumbs : UserControl
    {
        public DurationKeyframeThumbs()
        {
            InitializeComponent();
        }
    }
}
