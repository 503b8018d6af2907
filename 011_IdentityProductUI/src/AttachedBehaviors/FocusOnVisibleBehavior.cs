/*
 * Moves keyboard focus to the attached element each time IsVisibleChanged reports that it became
 * visible.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Identity.Product.UI.AttachedBehaviors
{
    internal class FocusOnVisibleBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            AssociatedObject.IsVisibleChanged += (sender, e) => { if ((bool)e.NewValue) AssociatedObject.Focus(); };
        }
    }
}
