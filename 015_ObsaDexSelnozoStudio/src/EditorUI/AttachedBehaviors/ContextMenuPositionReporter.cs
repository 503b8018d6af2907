/*
 * Records where a context menu was opened. When the menu opens, the mouse position is read
 * relative to the menu, translated into RelativeTo's coordinates and stored in the PlacementPoint
 * dependency property, which bindings can read.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    internal class ContextMenuPositionReporter : Behavior<ContextMenu>
    {
        public static readonly DependencyProperty PlacementPointProperty = DependencyProperty.Register("PlacementPoint", typeof(Point), typeof(ContextMenuPositionReporter), new PropertyMetadata(default(Point)));
        public Point PlacementPoint
        {
            get { return (Point)GetValue(PlacementPointProperty); }
            // Private setter: only the Opened handler writes this value.
            private set { SetValue(PlacementPointProperty, value); }
        }

        /// <summary>
        /// Element whose coordinate space PlacementPoint is given in.
        /// </summary>
        public static readonly DependencyProperty RelativeToProperty = DependencyProperty.Register("RelativeTo", typeof(UIElement), typeof(ContextMenuPositionReporter), new PropertyMetadata(null));

        public UIElement RelativeTo
        {
            get { return (UIElement)GetValue(RelativeToProperty); }
            set { SetValue(RelativeToProperty, value); }
        }

        private ContextMenu _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.Opened += AttachedElementOpened;
        }

        private void AttachedElementOpened(object sender, RoutedEventArgs e)
        {
            // The position is read relative to the menu itself, so TranslatePoint can convert it
            // into RelativeTo's space.
            Point mousePoint = NativeMethods.GetMousePosition(_attachedElement);
            PlacementPoint = _attachedElement.TranslatePoint(mousePoint, RelativeTo);
        }
    }
}
