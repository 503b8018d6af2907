using System.Windows;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// This will deselect selected markers and quizzes when the mouse button is pressed down on the attached element (typically the timeline).
    /// </summary>
    public class MarkerAndQuizDeselector : Behavior<FrameworkElement>
    {
        private FrameworkElement _attachedElement;

        /// <summary>
        /// This happens when the behavior is attached to an element, after xaml has loaded.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            _attachedElement = AssociatedObject;
            _attachedElement.MouseDown += AttachedElementMouseDown;
        }


        private TimelineViewModel TimelineVM
        {
            get
            {
                return _attachedElement.DataContext as TimelineViewModel;
            }
        }

        private void AttachedElementMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Without a TimelineViewModel there is no marker or quiz manager to clear.
            if (TimelineVM == null)
            {
                return;
            }

            // Right clicks keep the selection, so a context menu can act on the selected markers
            // or quizzes.
            if (e.ChangedButton == MouseButton.Right)
                return;

            // Each selection is only cleared while its editing mode is active.
            if (TimelineVM.IsMarkerEditing)
            {
                TimelineVM.MarkerManager.ClearMarkerSelection();
            }

            if (TimelineVM.IsQuizEditing)
            {
                TimelineVM.QuizManager.ClearQuizSelection();
            }
        }
    }
}
