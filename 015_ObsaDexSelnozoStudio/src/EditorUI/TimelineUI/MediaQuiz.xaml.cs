namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows.Controls;

    /// <summary>
    /// A quiz's thumb, on the timeline or on a clip: dragged by QuizMover, with its edit and delete
    /// commands.
    /// </summary>
    public partial class MediaQuiz : UserControl
    {
        public MediaQuiz()
        {
            InitializeComponent();
        }
    }
}
