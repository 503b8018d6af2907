/*
 * Lets a thumb resize the track it sits in, with the thumb's DataContext expected to be a
 * TrackViewModel. Drag start and drag completion bracket the resize on the track provider. Each
 * drag delta requests a new height, and a double-click asks the provider to restore the default
 * height for that track.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Expression.Interactivity;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    public class TrackResizer : Behavior<Thumb>
    {
        private Thumb _attachedElement;

        protected override void OnAttached()
        {
            _attachedElement = AssociatedObject;
            _attachedElement.DragStarted += AttachedElementDragStarted;
            _attachedElement.DragDelta += AttachedElementDragDelta;
            _attachedElement.DragCompleted += AttachedElementDragCompleted;
            _attachedElement.MouseDoubleClick += AttachedElementMouseDoubleClick;
        }

        private TrackViewModel TrackVM
        {
            // Read fresh on every event, so the DataContext may change between drags, but a value
            // of another type fails at the cast.
            get { return (TrackViewModel)_attachedElement.DataContext; }
        }

        private void AttachedElementDragStarted(object sender,
                                                DragStartedEventArgs e)
        {
            // StartTrackResize here and EndTrackResize on completion go to the same provider and
            // bracket all height requests of one drag.
            TrackVM.TrackProvider.StartTrackResize(TrackVM);
        }

        private void AttachedElementDragDelta(object sender,
                                              DragDeltaEventArgs e)
        {
            // Subtracting the vertical change makes dragging up enlarge the track; for example,
            // Height 80 and a change of -10 request 90.
            var newHeight = TrackVM.Height - e.VerticalChange;
            TrackVM.RequestChangeHeight(newHeight);
        }

        private void AttachedElementDragCompleted(object sender,
                                                  DragCompletedEventArgs e)
        {
            TrackVM.TrackProvider.EndTrackResize();
        }

        private void AttachedElementMouseDoubleClick(object sender,
                                                     MouseButtonEventArgs e)
        {
            // The default height is looked up by the provider from the track's id.
            TrackVM.TrackProvider.ChangeTrackHeightToDefault(TrackVM.TrackId);
        }
    }
}
