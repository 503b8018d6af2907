/*
 * Keeps caption view models in step with the editing track and timeline, and highlights the
 * caption showing at the playhead. The constructor attaches handlers to the track, the timeline,
 * the media provider and the caption provider, and Dispose detaches the same handlers. A playhead
 * change stores its frame in _currentFrame. Every other handler reuses that frame to recompute
 * which caption is selected. Drag, split, merge and delete calls only pass media and caption ids
 * to the track; view model Time and Text change later, when the track raises its keyframe events.
 */
using System;
using System.Collections.Generic;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using System.Linq;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class CaptionManager : IDisposable
    {
        public CaptionManager(ITrack track,
            ITimeline timeline,
            CaptionProvider captionProvider,
            MediaProvider mediaProvider)
        {
            _track = track;
            _timeline = timeline;
            _captionProvider = captionProvider;
            _mediaProvider = mediaProvider;

            //We want these to get fired no matter what controls are visible.
            _track.CaptionKeyframeMoved += TrackCaptionKeyframeMoved;
            _track.CaptionKeyframeChanged += TrackCaptionKeyframeChanged;
            _timeline.PlayHeadChanged += TimelinePlayHeadChanged;
            _track.MediaChangedOnTrack += TrackMediaChangedOnTrack;
            _mediaProvider.MediaByMixerDictionaryChanged += MediaProviderMediaDictionaryChanged;
            _captionProvider.CaptionsAddedOrRemoved += CaptionProviderCaptionsAddedOrRemoved;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CaptionManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Detaches every handler attached in the constructor; the disposing flag is not checked,
        /// so the finalizer path does the same work.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _track.CaptionKeyframeMoved -= TrackCaptionKeyframeMoved;
            _track.CaptionKeyframeChanged -= TrackCaptionKeyframeChanged;
            _timeline.PlayHeadChanged -= TimelinePlayHeadChanged;
            _track.MediaChangedOnTrack -= TrackMediaChangedOnTrack;
            _mediaProvider.MediaByMixerDictionaryChanged -= MediaProviderMediaDictionaryChanged;
            _captionProvider.CaptionsAddedOrRemoved -= CaptionProviderCaptionsAddedOrRemoved;
        }

        /// <summary>
        /// The caption whose IsSelected this manager last set to true, or null; only
        /// UpdateCaptionSelection changes it.
        /// </summary>
        public CaptionViewModel SelectedCaption { get; private set; }

        /// <summary>
        /// The three drag methods pass the media id and caption id to the track's start, move and
        /// end drag calls; the caption's Time is updated only through TrackCaptionKeyframeMoved.
        /// </summary>
        public void StartDrag(CaptionViewModel caption)
        {
            _track.StartCaptionKeyframeDrag(caption.ParentCaptionMedia.MediaId,
                caption.CaptionId);
        }

        public void UpdateDrag(CaptionViewModel caption, long time)
        {
            _track.CaptionKeyframeDrag(caption.ParentCaptionMedia.MediaId,
                caption.CaptionId, time);
        }

        public void EndDrag(CaptionViewModel caption)
        {
            _track.EndCaptionKeyframeDrag(caption.ParentCaptionMedia.MediaId,
                caption.CaptionId);
        }

        /// <summary>
        /// Uses the last playhead frame received, which stays 0 until the first PlayHeadChanged
        /// event.
        /// </summary>
        public void UpdateCaptionSelection()
        {
            UpdateCaptionSelection(_currentFrame);
        }

        /// <summary>
        /// Figures out if there is a Caption that is currently being displayed
        /// and highlights (selects) the caption being displayed.
        /// </summary>
        /// <param name="frame">Current Playhead position in frames</param>
        private void UpdateCaptionSelection(long frame)
        {
            var topCaption = _captionProvider.TopMostCaptionAtFrame(frame);
            //We are only concerned with the top one for highlighting,
            //so just exit if that is already selected.
            if (topCaption == SelectedCaption)
            {
                return;
            }

            // Unhighlights the previous caption before switching; e.g. when the playhead moves
            // from caption A into a gap, A.IsSelected becomes false and SelectedCaption becomes
            // null.
            if (SelectedCaption != null)
            {
                SelectedCaption.IsSelected = false;
            }

            SelectedCaption = topCaption;

            if (topCaption == null)
            {
                return;
            }

            topCaption.IsSelected = true;
        }


        #region Caption Actions

        public void SplitCaption(CaptionViewModel captionViewModel)
        {
            _track.SplitCaption(captionViewModel.ParentCaptionMedia.MediaId,
                captionViewModel.CaptionId);
        }

        public void MergeCaptionWithPrevious(CaptionViewModel captionViewModel)
        {
            //Get the caption that we want to merge all of this captions text into
            IEnumerable<CaptionViewModel> captions = _captionProvider.CaptionList(
                captionViewModel.ParentCaptionMedia.MediaId).Where(caption => caption.Time < captionViewModel.Time);
            // Picks the latest caption strictly before this one on the same media: with captions
            // at 0, 40 and 90 and the target at 90, the filter keeps 0 and 40, and LastOrDefault
            // after ordering gives 40.
            CaptionViewModel captionToMergeInto = captions.OrderBy(caption => caption.Time).LastOrDefault();

            //Merge the captions
            _track.MergeCaptionsOnMedia(captionViewModel.ParentCaptionMedia.MediaId,
                captionViewModel.CaptionId, captionToMergeInto.CaptionId);
        }

        public void DeleteCaptionText(CaptionViewModel captionViewModel)
        {
            _track.DeleteCaptionText(captionViewModel.ParentCaptionMedia.MediaId,
                captionViewModel.CaptionId);
        }

        #endregion

        #region EventHandlers

        private void TrackCaptionKeyframeMoved(object sender, CaptionKeyframeMovedEventArgs e)
        {
            var caption = _captionProvider.CaptionFromId(e.MediaId, e.KeyframeId);
            // Reselects after the move because a caption's new time can change which caption is
            // top-most at the current frame.
            caption.Time = e.Time;

            UpdateCaptionSelection(_currentFrame);
        }

        private void TrackCaptionKeyframeChanged(object sender, CaptionKeyframeChangedEventArgs e)
        {
            var caption = _captionProvider.CaptionFromId(e.MediaId, e.KeyframeId);
            // Only the text changes here, so the selection is not recomputed.
            caption.Text = e.Text;
        }

        private void TimelinePlayHeadChanged(object sender, PlayHeadEventArgs e)
        {
            // Stored so the handlers without a frame of their own can reuse the latest position.
            _currentFrame = e.Position;
            UpdateCaptionSelection(_currentFrame);
        }

        private void TrackMediaChangedOnTrack(object sender, MediaChangedOnTrackEventArgs e)
        {
            //if our media is removed, then we need to clear our selection
            UpdateCaptionSelection(_currentFrame);
        }

        private void MediaProviderMediaDictionaryChanged(object sender, EventArgs e)
        {
            //if our media is removed, then we need to clear our selection
            UpdateCaptionSelection(_currentFrame);
        }

        private void CaptionProviderCaptionsAddedOrRemoved(object sender, EventArgs e)
        {
            // Adding or removing captions can change the top-most caption at the stored frame.
            UpdateCaptionSelection(_currentFrame);
        }
        #endregion

        #region Fields

        /// <summary>
        /// Set once in the constructor; Dispose uses these same instances to detach the handlers.
        /// </summary>
        private ITrack _track;
        private ITimeline _timeline;
        private CaptionProvider _captionProvider;
        private MediaProvider _mediaProvider;
        /// <summary>
        /// Last playhead position in frames, taken from PlayHeadChanged.
        /// </summary>
        private long _currentFrame;
        #endregion
    }
}
