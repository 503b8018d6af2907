/*
 * Draws a rubber-band selection rectangle while this thumb is dragged, by writing its position and
 * size into the timeline view model's MultiSelectRectangleManager. When a drag starts, the press
 * point is converted into the scroll content's coordinates and kept as a fixed anchor. Each drag
 * delta turns that anchor plus the offset into a rectangle with non-negative size. When the drag
 * completes, the rectangle is hidden and zeroed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI.Timeline
{
    /// <summary>
    /// Interaction logic for MultiSelectRectangleDragThumb.xaml
    /// </summary>
    public partial class MultiSelectRectangleDragThumb : Thumb
    {
        /// <summary>
        /// Fetched at drag start and shared by all three handlers; if it is not found, the delta
        /// and completion handlers do nothing.
        /// </summary>
        private MultiSelectRectangleManager _multiSelectRectangleManager;
        /// <summary>
        /// The corner where the drag began, in the scroll content's coordinates; it stays fixed for
        /// the whole drag.
        /// </summary>
        private Point _rectLocation;

        public MultiSelectRectangleDragThumb()
        {
            InitializeComponent();

            DragStarted += MultiSelectRectangleDragThumbDragStarted;
            DragDelta += MultiSelectRectangleDragThumbDragDelta;
            DragCompleted += MultiSelectRectangleDragThumbDragCompleted;
        }

        private void MultiSelectRectangleDragThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            var timeline = this.FindVisualAncestor<Timeline>();
            var viewModel = timeline.DataContext as TimelineViewModel;
            if (viewModel == null) { return; }
            _multiSelectRectangleManager = viewModel.MultiSelectRectangleManager;
            if (_multiSelectRectangleManager == null) { return; }

            var scrollViewer = this.FindVisualAncestor<ScrollViewer>();
            if (scrollViewer == null) { return; }
            var child = scrollViewer.Content as FrameworkElement;
            // Converting into the ScrollViewer content's space rather than the thumb's makes the
            // rectangle's position agree with scrolled content.
            _rectLocation = TranslatePoint(new Point(e.HorizontalOffset, e.VerticalOffset), child);

            _multiSelectRectangleManager.Left = _rectLocation.X;
            _multiSelectRectangleManager.Top = _rectLocation.Y;
            _multiSelectRectangleManager.IsOpen = true;
        }

        private void MultiSelectRectangleDragThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            if (_multiSelectRectangleManager == null) { return; }

            // A leftward drag moves Left back and flips the width so it stays positive: an anchor
            // X of 100 with a change of -30 gives Left 70 and Width 30.
            if (e.HorizontalChange < 0)
            {
                _multiSelectRectangleManager.Left = _rectLocation.X + e.HorizontalChange;
                _multiSelectRectangleManager.Width = -e.HorizontalChange;
            }
            else
            {
                _multiSelectRectangleManager.Left = _rectLocation.X;
                _multiSelectRectangleManager.Width = e.HorizontalChange;
            }

            // The same flip applies vertically for upward drags.
            if (e.VerticalChange < 0)
            {
                _multiSelectRectangleManager.Top = _rectLocation.Y + e.VerticalChange;
                _multiSelectRectangleManager.Height = -e.VerticalChange;
            }
            else
            {
                _multiSelectRectangleManager.Top = _rectLocation.Y;
                _multiSelectRectangleManager.Height = e.VerticalChange;
            }

        }

        private void MultiSelectRectangleDragThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_multiSelectRectangleManager == null) { return; }

            // Zeroing everything means the next drag cannot show a stale rectangle before its
            // first delta arrives.
            _multiSelectRectangleManager.IsOpen = false;
            _multiSelectRectangleManager.Left = 0;
            _multiSelectRectangleManager.Top = 0;
            _multiSelectRectangleManager.Width = 0;
            _multiSelectRectangleManager.Height = 0;
            _rectLocation = new Point();
        }
    }
}
