using System.Diagnostics.CodeAnalysis;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class MediaDragger
    {
        private readonly ITimeline _timeline;
        private readonly MediaProvider _mediaProvider;
        private readonly TrackProvider _trackProvider;
        private readonly MediaManager _mediaManager;
        private readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        private readonly IProjectPropertiesProvider _projectPropertiesProvider;

        private readonly GhostTransitionManager _ghostTransitionManager;

        private bool _movedDuringDrag;
        private bool _mediaWasSelected;

        public MediaDragger(
            ITimeline timeline,
            MediaProvider mediaProvider,
            TrackProvider trackProvider,
            MediaManager mediaManager,
            IPixelsPerFrameProvider pixelsPerFrameProvider,
            IProjectPropertiesProvider projectPropertiesProvider)
        {
            _timeline = timeline;
            _mediaProvider = mediaProvider;
            _trackProvider = trackProvider;
            _mediaManager = mediaManager;
            _pixelsPerFrameProvider = pixelsPerFrameProvider;
            _projectPropertiesProvider = projectPropertiesProvider;

            _ghostTransitionManager = new GhostTransitionManager(_timeline, _mediaProvider, _pixelsPerFrameProvider, _projectPropertiesProvider, mediaManager);

        }

        public bool StartDrag(MediaViewModelBase media)
        {
            // Both flags are reset on every drag so that a previous gesture cannot affect how
            // EndDrag decides the selection.
            _movedDuringDrag = false;
            _mediaWasSelected = false;

            _trackProvider.IsMediaDragging = true;

            // learn if the correct key (cmd/ctrl) is pressed for multiple selection
            bool multipleSelectionKeyDown = Util.IsMultipleSelectionKeyDown();

            // dragging media
            if (media != null)
            {
                // user has dragged on an already selected media.
                // don't modifiy the selected media yet!
                if (media.IsSelected)
                {
                    // selection must be tracked so that if the mouse doesn't
                    // actually move the selection is removed.
                    // Later when the mouse is released, SetIsMediaSelected(...)
                    // will be called just like as if you had not tried to
                    // multi-select on an already-selected object.  If objects are
                    // dragged then this selection stuff doesn't happen.
                    _mediaWasSelected = true;

                    // Zoom objects and cursor keyframes inside an already selected clip are
                    // cleared so that only the clip itself remains selected while it is dragged.
                    foreach (var zoomObject in media.ZoomList)
                    {
                        zoomObject.SetIsSelected(false, true);
                    }

                    foreach (var keyframe in media.CursorKeyframeList)
                    {
                        keyframe.SetIsSelected(false, true);
                    }
                }
                else
                {
                    // An unselected clip is selected at once, and it is added to the current
                    // selection only when the multi-select key is down.
                    _mediaManager.SetIsMediaSelected(media.MediaId, true, multipleSelectionKeyDown);
                }
            }

            // As in the branches above, a null media is checked before MediaId is read, and
            // no drag is started for it.
            return media != null && _timeline.StartDrag(media.MediaId);
        }

        public void UpdateDrag(ObjectId currentTrackId, long time, bool chainMove)
        {
            // Any call to UpdateDrag counts as movement, even when the time and track have not
            // changed, and this turns off the click-only selection handling in EndDrag.
            if (!_movedDuringDrag)
            {
                _movedDuringDrag = true;
            }

            _timeline.UpdateDrag(currentTrackId, time, chainMove);
        }

        public void EndDrag(MediaViewModelBase media, bool dragSuccess)
        {
            // Returns early unless StartDrag set the flag, so a second EndDrag for the same
            // gesture leaves the selection and the timeline untouched.
            if (!_trackProvider.IsMediaDragging)
            {
                return;
            }

            _trackProvider.IsMediaDragging = false;

            // learn if the correct key (cmd/ctrl) is pressed for multiple selection
            var multipleSelectionKeyDown = Util.IsMultipleSelectionKeyDown();

            // Deselect only when the click landed on an already selected clip, the clip never
            // moved, and the multi-select key is still held on release.
            if (multipleSelectionKeyDown && _mediaWasSelected && !_movedDuringDrag)
            {
                // Item was already selected and not moved.  User cmd-clicked item to deselect.
                _mediaManager.SetIsMediaSelected(media.MediaId, false, true);
            }
            else if (!_movedDuringDrag && !multipleSelectionKeyDown)
            {
                _mediaManager.SetIsMediaSelected(media.MediaId, true, false);
            }

            // The host of the media's parent mixer is looked up by id after the drag, and only
            // group hosts get their thumbnail flagged.
            IMediaListHost mixerViewModel = _mediaProvider.MediaListHostWithMixerId(media.ParentMixerId);

            // If this media moved off this group then flag it to update itself as soon as it
            // pops back up on the timeline
            if (mixerViewModel is GroupViewModel)
            {
                (mixerViewModel as GroupViewModel).ShouldUpdateGroupThumbnail = true;
            }

            _timeline.EndDrag(dragSuccess);
        }

        public long GlobalStartTimeOfMedia(MediaViewModelBase media)
        {
            return _mediaProvider.GlobalStartTimeOfMedia(media, false);
        }

        public long GlobalTimeToMixerTime(long globalTime, ObjectId mixerId)
        {
            return _mediaProvider.GlobalTimeToMixerTime(globalTime, mixerId);
        }

        /// <summary>
        /// When track is null the drop is ignored and nothing is added.
        /// </summary>
        public void AddMediasToTrack(TrackViewModel track, long offset, string[] files)
        {
            if (track != null)
            {
                track.AddMediasToTrack(offset, files);
            }
        }

        /// <summary>
        /// Same rule as for media: a null track drops the assets silently.
        /// </summary>
        public void AddAssetsToTrack(TrackViewModel track, long offset, string[] files)
        {
            if (track != null)
            {
                track.AddAssetsToTrack(offset, files);
            }
        }

        public void StartTransitionDragToTimeline(ObjectId mixerId, ObjectId trackId, ObjectId rootTrackId, string transitionName)
        {
            _ghostTransitionManager.StartTransitionDragToTimeline(mixerId, trackId, rootTrackId, transitionName);      
        }

        public bool UpdateTransitionDragToTimeline(ObjectId trackId, ObjectId mediaId, bool insertAtBeginning)
        {
            return _timeline.UpdateTransitionDragToTimeline(trackId, mediaId, insertAtBeginning);
        }

        public void EndTransitionDragToTimeline()
        {
            _ghostTransitionManager.EndTransitionDragToTimeline();
        }
    }
}
