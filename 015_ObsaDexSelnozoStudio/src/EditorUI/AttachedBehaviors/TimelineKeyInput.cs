using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    /// Handles key presses on the timeline grid. At present it only filters Space without Ctrl.
    /// </summary>
    class TimelineKeyInput : Behavior<Grid>
    {
        Grid AttachedElement;

        protected override void OnAttached()
        {
            AttachedElement = AssociatedObject;

            AttachedElement.KeyDown += KeyDown;
        }

        TimelineViewModel TimelineVM
        {
            get
            {
                return this.AttachedElement.DataContext as TimelineViewModel;
            }
        }

        void KeyDown(object sender, KeyEventArgs e)
        {
            if (this.TimelineVM == null)
            {
                return;
            }

            // Ctrl+Space is excluded here. Plain Space is deliberately ignored, as the comment
            // inside explains.
            if ((e.Key == Key.Space) && !Keyboard.IsKeyDown(Key.RightCtrl) && !Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // Starting a new recording from the timeline is no longer supported, so this key event does nothing
                // instead of making buttons unavailable
            }
        }
    }
}
