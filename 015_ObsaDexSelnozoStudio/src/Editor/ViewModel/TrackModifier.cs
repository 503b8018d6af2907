/*
 * Forwards editor requests to three injected services and adds no checks of its own. The mixer
 * handles inserting and removing tracks, the track service handles per-track settings and adding
 * media, assets and transitions, and the timeline handles beginning and ending text input. The
 * only value the class computes itself is the insertion index for a new top track, which it reads
 * from the track provider.
 */
using System;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class TrackModifier : ViewModelBase
    {
        /// <summary>
        /// Used only to count a mixer's tracks when inserting at the top.
        /// </summary>
        private readonly TrackProvider _trackProvider;
        private readonly ITrack _track;
        private readonly IMixer _mixer;
        private readonly ITimeline _timeline;

        /// <summary>
        /// References are stored as given, with no null checks.
        /// </summary>
        public TrackModifier(TrackProvider trackProvider, ITrack track, IMixer mixer, ITimeline timeline)
        {
            _trackProvider = trackProvider;
            _mixer = mixer;
            _timeline = timeline;
            _track = track;
        }

        /// <summary>
        /// The index equals the current track count, so the new track goes after the last one: with
        /// 3 tracks it is inserted at index 3, and an empty mixer gets index 0.
        /// </summary>
        public void RequestInsertTrackAtTop(ObjectId mixerId)
        {
            var trackIndex = _trackProvider.TrackList(mixerId).Count();
            RequestInsertTrack(mixerId, trackIndex);
        }

        public void RequestInsertTrack(ObjectId mixerId, int index)
        {
            _mixer.AddTrack(mixerId, index);
        }

        public void RequestRemoveTrack(ObjectId trackId)
        {
            _mixer.RemoveTrack(trackId);
        }

        public void RequestRemoveEmptyTracks(ObjectId mixerId)
        {
            _mixer.RemoveEmptyTracks(mixerId);
        }

        /// <summary>
        /// Meant to pair with EndTextEditOnTimeline using the same control string.
        /// </summary>
        public void StartTextEditOnTimeline(string control)
        {
            _timeline.StartTextInput(control);
        }

        public void EndTextEditOnTimeline(string control)
        {
            _timeline.EndTextInput(control);
        }

        public void RequestChangeIsLocked(ObjectId trackId, bool isLocked)
        {
            _track.SetTrackLocked(trackId, isLocked);
        }

        public void RequestChangeIsHidden(ObjectId trackId, bool isHidden)
        {
            _track.SetTrackHidden(trackId, isHidden);
        }

        public void RequestChangeHeight(ObjectId trackId, double newHeight)
        {
            _track.ChangeTrackHeight(trackId, newHeight);
        }

        public void RequestChangeText(ObjectId trackId, string newText)
        {
            _track.RenameTrack(trackId, newText);
        }

        /// <summary>
        /// The offset and file paths are passed through unchanged.
        /// </summary>
        public void RequestAddMediasToTrack(ObjectId trackId, long offset, string[] files)
        {
            _track.AddMediasToTrack(trackId, offset, files);
        }

        public void RequestAddAssetsToTrack(ObjectId trackId, long offset, string[] files)
        {
            _track.AddAssetsToTrack(trackId, offset, files);
        }

        /// <summary>
        /// Transitions are keyed by a media id, not a track id.
        /// </summary>
        public void RequestAddTransitionToMediaStart(ObjectId mediaId, string transitionName)
        {
            _track.AddTransitionToMediaStart(mediaId, transitionName);
        }

        public void RequestAddTransitionToMediaEnd(ObjectId mediaId, string transitionName)
        {
            _track.AddTransitionToMediaEnd(mediaId, transitionName);
        }
    }
}
