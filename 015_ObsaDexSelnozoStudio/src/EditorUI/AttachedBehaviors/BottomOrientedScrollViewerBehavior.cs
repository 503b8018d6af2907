/*
 * Scrolls down by as much as the content grows whenever the extent height increases, keeping the
 * view the same distance from the bottom.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    /// <summary>
    ///     Keeps a ScrollViewer's view anchored to the bottom as its content grows.
    /// </summary>
    public class BottomOrientedScrollViewerBehavior : Behavior<ScrollViewer>
    {
        private ScrollViewer _attachedElement;
        private double _oldHeight;
        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.ScrollChanged += AttachedElementScrollChanged;
        }

        private void AttachedElementScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var newHeight = _attachedElement.ExtentHeight;
            // A shrinking extent never scrolls, and _oldHeight skips repeated events that report
            // an extent already handled.
            if (e.ExtentHeightChange > 0 && _oldHeight != newHeight)
            {
                _oldHeight = newHeight;
                _attachedElement.ScrollToVerticalOffset(_attachedElement.VerticalOffset + e.ExtentHeightChange);
            }
        }
    }
}
