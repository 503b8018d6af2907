/*
 * Shows a placeholder transition on the timeline while a transition is being dragged onto it.
 * StartTransitionDragToTimeline stores the target mixer, track, root track and name, then adds a
 * fake TransitionViewModel to the media provider. The timeline's drag-changed event then moves and
 * resizes that placeholder. It removes the placeholder when the drop position is not legal and
 * adds it back from the stored ids when the position becomes legal again.
 * EndTransitionDragToTimeline removes and disposes it, so Start must come before the drag events
 * for the stored ids to be meaningful.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class GhostTransitionManager
    {
        private readonly ITimeline _timeline;
        private readonly MediaProvider _mediaProvider;
        private readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        private readonly IProjectPropertiesProvider _projectPropertiesProvider;
        private readonly MediaManager _mediaManager;
        private ObjectId _mixerId;
        private ObjectId _trackId;
        private ObjectId _rootTrackId;
        private string _transitionName;
        /// <summary>
        /// Null whenever no ghost is shown; AddGhostMedia and RemoveGhostMedia both test it, so at
        /// most one ghost exists per manager at a time.
        /// </summary>
        private TransitionViewModel _fakeTransitionViewModel;

        public GhostTransitionManager(ITimeline timeline, MediaProvider mediaProvider, IPixelsPerFrameProvider pixelsPerFrameProvider, IProjectPropertiesProvider projectPropertiesProvider, MediaManager mediaManager)
        {
            _timeline = timeline;
            _mediaProvider = mediaProvider;
            _pixelsPerFrameProvider = pixelsPerFrameProvider;
            _projectPropertiesProvider = projectPropertiesProvider;
            _mediaManager = mediaManager;

            // Subscribed once at construction; every drag update from the timeline is routed to
            // the handler below.
            _timeline.DraggingToTimelineTransitionChanged += TimelineDraggingToTimelineTransitionChanged;
        }

        public void StartTransitionDragToTimeline(ObjectId mixerId, ObjectId trackId, ObjectId rootTrackId, string transitionName)
        {
            _mixerId = mixerId;
            _trackId = trackId;
            _rootTrackId = rootTrackId;
            _transitionName = transitionName;

            AddGhostMedia();
        }

        private void AddGhostMedia()
        {
            if (_fakeTransitionViewModel == null)
            {
                // The ghost carries ReservedObjectId.NonObjectId as MediaId and
                // TransitionType.Fake, and most constructor dependencies are null.
                // RemoveGhostMedia later locates it by these same mixer, track and media ids.
                _fakeTransitionViewModel =
                    new TransitionViewModel(_pixelsPerFrameProvider, _projectPropertiesProvider, null, null, null,
                                            null, null, null, _mediaProvider, null, null, null, null)
                        {
                            MediaId = ReservedObjectId.NonObjectId,
                            TrackId = _trackId,
                            RootTrackId = _rootTrackId,
                            ParentMixerId = _mixerId,
                            MediaType = MediaTypes.Transition,
                            TransitionType = TransitionType.Fake,
                            DisplayName = _transitionName,
                            MediaManager = _mediaManager
                        };
                _mediaProvider.AddMedia(_mixerId, _fakeTransitionViewModel);
            }
        }

        public void EndTransitionDragToTimeline()
        {
            RemoveGhostMedia();
        }

        private void RemoveGhostMedia()
        {
            if (_fakeTransitionViewModel != null)
            {
                // Uses the ids stored on the view model rather than the fields, so removal targets
                // where the ghost was actually added even if Start has stored new ids since.
                _mediaProvider.RemoveMedia(_fakeTransitionViewModel.ParentMixerId,
                                            _fakeTransitionViewModel.TrackId,
                                            _fakeTransitionViewModel.MediaId);
                _fakeTransitionViewModel.Dispose();
                // Clearing the field lets the next legal drag event or AddGhostMedia call build a
                // fresh ghost.
                _fakeTransitionViewModel = null;
            }
        }

        private void TimelineDraggingToTimelineTransitionChanged(object sender, DraggingToTimelineTransitionChangedEventArgs e)
        {
            // An illegal position removes the ghost instead of moving it; returning here avoids
            // touching the now-null field below.
            if (!e.IsLegal)
            {
                RemoveGhostMedia();
                return;
            }

            if (_fakeTransitionViewModel == null)
            {
                AddGhostMedia();
            }

            // AddGhostMedia above guarantees the field is set, so position and length are taken
            // from each event.
            _fakeTransitionViewModel.SetStartTimeAndDuration(e.StartTime, e.Duration);
            _fakeTransitionViewModel.IsReplacingAnotherTransition = e.IsReplacingAnotherTransition;
        }
    }
}
