/*
 * Marks the timeline view model as zooming while the user drags the slider's thumb. On attach it
 * registers handlers on the slider for the thumb's drag-start and drag-completed routed events,
 * which set and clear IsZooming on the TimelineViewModel taken from the slider's DataContext. On
 * detach it removes the same handlers.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Microsoft.Expression.Interactivity;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;

    public class IsZoomingReportingBehavior : Behavior<Slider>
    {
        private Slider _attachedElement;

        private TimelineViewModel ViewModel
        {
            // A DataContext of another type makes this cast throw, and a null DataContext makes
            // the handlers' property set fail.
            get { return (TimelineViewModel)_attachedElement.DataContext; }
        }

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            // Thumb drag events bubble, so registering on the Slider catches them from the thumb
            // inside its template.
            _attachedElement.AddHandler(Thumb.DragStartedEvent,
                new DragStartedEventHandler(ThumbDragStarted));
            _attachedElement.AddHandler(Thumb.DragCompletedEvent,
                new DragCompletedEventHandler(ThumbDragCompleted));
        }

        private void ThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            ViewModel.IsZooming = false;
        }

        private void ThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            ViewModel.IsZooming = true;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            _attachedElement.RemoveHandler(Thumb.DragStartedEvent,
                new DragStartedEventHandler(ThumbDragStarted));
            _attachedElement.RemoveHandler(Thumb.DragCompletedEvent,
                new DragCompletedEventHandler(ThumbDragCompleted));
        }


    }
}
