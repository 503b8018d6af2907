/*
 * Keeps caption view models grouped by the id of their parent media and answers timeline questions
 * about them: which caption shows at a frame, which media have captions there, and how long a
 * caption lasts. Changes go through AddCaption, AddCaptions and RemoveCaption, which raise
 * CaptionsAddedOrRemoved unless told to stay silent. Frame queries turn a caption's media-relative
 * Time into a timeline frame by adding the media's global start, taken from the media provider.
 * The track provider supplies the stack of media at a frame for the topmost lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class CaptionProvider
    {
        private readonly MediaProvider _mediaProvider;
        private readonly TrackProvider _trackProvider;
        private readonly ITimeline _timeline;

        public CaptionProvider(MediaProvider mediaProvider, TrackProvider trackProvider, ITimeline timeline)
        {
            _mediaProvider = mediaProvider;
            _trackProvider = trackProvider;
            _timeline = timeline;

            CaptionDictionary = new Dictionary<ObjectId, ObservableCollection<CaptionViewModel>>();
        }

        /// <summary>
        /// Keyed by each caption's parent media id. An entry exists only while its media holds at
        /// least one caption, because RemoveCaption drops lists that become empty.
        /// </summary>
        private Dictionary<ObjectId, ObservableCollection<CaptionViewModel>> CaptionDictionary { get; set; }

        /// <summary>
        /// Clears every group without raising CaptionsAddedOrRemoved, so listeners are not told of
        /// the reset.
        /// </summary>
        public void ResetAll()
        {
            CaptionDictionary.Clear();
        }

        #region Add Caption

        /// <summary>
        /// Creates the media's collection on first use and appends without a duplicate check, so
        /// adding the same caption twice stores it twice. Batch callers pass suppressEvent so they
        /// can raise one event of their own.
        /// </summary>
        public void AddCaption(CaptionViewModel captionVM, bool suppressEvent = false)
        {
            if (!CaptionDictionary.ContainsKey(captionVM.ParentCaptionMedia.MediaId))
            {
                CaptionDictionary.Add(captionVM.ParentCaptionMedia.MediaId, new ObservableCollection<CaptionViewModel>());
            }

            CaptionDictionary[captionVM.ParentCaptionMedia.MediaId].Add(captionVM);
            
            if(!suppressEvent)
            {
                OnCaptionsAddedOrRemoved(new KeyframeCollectionChangedEventArgs 
                { 
                    MediaId = captionVM.ParentCaptionMedia.MediaId, AffectedKeyframes = new List<ObjectId> { captionVM.CaptionId } 
                });
            }
        }

        /// <summary>
        /// Adds each caption silently, then raises one event listing all their ids. The event
        /// carries the media id of the last caption in the list. With an empty list, it carries the
        /// initial id and no captions.
        /// </summary>
        public void AddCaptions(List<CaptionViewModel> captionList)
        {
            var mediaId = (ObjectId)0L;
            foreach (CaptionViewModel caption in captionList)
            {
                AddCaption(caption, true);
                mediaId = caption.ParentCaptionMedia.MediaId;
            }

            OnCaptionsAddedOrRemoved(new KeyframeCollectionChangedEventArgs
            {
                MediaId = mediaId,
                AffectedKeyframes = captionList.Select(caption => caption.CaptionId)
            });
        }

        #endregion

        #region Remove Caption

        /// <summary>
        /// Throws KeyNotFoundException when mediaId has no entry. An unknown captionId removes
        /// nothing, but the event is still raised.
        /// </summary>
        public void RemoveCaption(ObjectId mediaId, ObjectId captionId, bool suppressEvent = false)
        {
            ObservableCollection<CaptionViewModel> captionList = CaptionDictionary[mediaId];
            CaptionViewModel allCaption = captionList.FirstOrDefault(x => x.CaptionId == captionId);

            CaptionDictionary[mediaId].Remove(allCaption);

            if (!suppressEvent)
            {
                OnCaptionsAddedOrRemoved(new KeyframeCollectionChangedEventArgs
                {
                    MediaId = mediaId,
                    AffectedKeyframes = new List<ObjectId> { captionId }
                });
            }
            // Runs after the event, so handlers still find the media's collection, which may now
            // be empty. Dropping it afterwards limits the keys to media that hold captions, and
            // TopMostCaptionAtFrame relies on this through ContainsKey.
            if (!CaptionDictionary[mediaId].Any())
            {
                CaptionDictionary.Remove(mediaId);
            }
        }

        #endregion
        #region Collection/Query Retrieval

        public ObservableCollection<CaptionViewModel> CaptionList(ObjectId mediaId)
        {
           // A missing media gets a fresh empty collection that is not stored, so items added to
           // it are not tracked here.
           return CaptionDictionary.ContainsKey(mediaId) ? CaptionDictionary[mediaId] : new ObservableCollection<CaptionViewModel>();
        }

        public virtual CaptionViewModel CaptionFromId(ObjectId captionId)
        {
            return CaptionDictionary.SelectMany(captionList => captionList.Value.Where(caption => caption.CaptionId == captionId)).FirstOrDefault();
        }

        public virtual CaptionViewModel CaptionFromId(ObjectId mediaId, ObjectId captionId)
        {
            // Unlike the single-id overload, this throws when mediaId has no entry.
            CaptionViewModel caption = CaptionDictionary[mediaId].FirstOrDefault(x => x.CaptionId == captionId);
            return caption;
        }

        public IEnumerable<CaptionViewModel> CaptionsAtFrame(long frame)
        {
            IEnumerable<MediaViewModel> mediaList = MediaWithCaptionsAtFrame(frame);

            return mediaList.Select(mediaViewModel => CaptionAtFrame(mediaViewModel, frame)).Where(x => x != null).ToList();
        }

        public IEnumerable<MediaViewModel> MediaWithCaptionsAtFrame(long frame)
        {
            // Lazy, so media are looked up again on each enumeration. A media spans the half-open
            // range [start, start + Duration): with start 100 and Duration 50, it matches frames
            // 100 through 149.
            return CaptionDictionary.Select(entry => _mediaProvider.MediaFromId(entry.Key) as MediaViewModel).Where(media =>
            {
                if (!media.HasCaptions)
                    return false;

                long mediaGlobalStartTime = _mediaProvider.GlobalStartTimeOfMedia(media);
                return (mediaGlobalStartTime <= frame) && (frame < mediaGlobalStartTime + media.Duration);
            });
        }

        /// <summary>
        /// Reads the captions from the media itself, not from the dictionary. Each caption covers
        /// from its own start up to the next caption's start, and the last caption runs to the
        /// media's end, inclusive. With start 100, Duration 50 and captions at 0 and 20, frame 119
        /// returns the first caption. Frames 120 to 150 return the second, and frame 150 passes
        /// only the last-caption test. A frame before the first caption returns null.
        /// </summary>
        public CaptionViewModel CaptionAtFrame(MediaViewModel media, long frame)
        {
            var captionList = media.CaptionList.OrderBy(caption => caption.Time).ToList();
            long mediaGlobalStartTime = _mediaProvider.GlobalStartTimeOfMedia(media);

            for (int i = 0; i < captionList.Count; i++)
            {
                long currentCaptionStartTime = mediaGlobalStartTime + captionList[i].Time;

                if (currentCaptionStartTime <= frame)
                {
                    bool nextCaptionExists = i + 1 < captionList.Count;
                    long currentCaptionEndTime = (nextCaptionExists) ? mediaGlobalStartTime + captionList[i + 1].Time : mediaGlobalStartTime + media.Duration;

                    if (frame < currentCaptionEndTime || (i == captionList.Count - 1 && frame <= currentCaptionEndTime))
                    {
                        return captionList[i];
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// This will walk through the hierarchy at the given frame until it finds the top most media with captions.  It
        /// returns null when none can be found.
        /// </summary>
        public CaptionViewModel TopMostCaptionAtFrame(long frame)
        {
            IEnumerable<MediaViewModelBase> mediaList = _trackProvider.MediaAtFrameOrderedByTrackIndexRelativeToRoot(frame);
            if (mediaList == null)
                return null; 

            // Takes the last qualifying media in the track provider's order. It skips media that
            // are absent from the dictionary, have no captions or are hidden.
            MediaViewModelBase 
                currentMedia = mediaList.LastOrDefault(media => CaptionDictionary.ContainsKey(media.MediaId) && (media as MediaViewModel).HasCaptions && !media.IsHidden);

            if (currentMedia == null)
                return null;

            return CaptionAtFrame(currentMedia as MediaViewModel, frame);
        }

        /// <summary>
        /// Retrieves the duration in time (frames) for the given caption.  This is based off the time of the next
        /// caption minus the time of this caption.  If this caption is not followed by a caption, then the duration
        /// of the caption is based off of the duration of the media clip.
        /// </summary>
        public long CaptionDuration(CaptionViewModel captionVM)
        {
            IEnumerable<CaptionViewModel> captionList = CaptionList(captionVM.ParentCaptionMedia.MediaId).Where(caption => caption.Time > captionVM.Time);
            CaptionViewModel nextCaption = captionList.OrderBy(caption => caption.Time).FirstOrDefault();
            long start = (captionVM.Time > 0) ? captionVM.Time: 0; // captions can have negative times, but duration calculations need to be positive.
            MediaViewModel parentMedia = captionVM.ParentCaptionMedia;

            // With captions at -5 and 30 in a media of Duration 100, the first lasts 30 - 0 = 30
            // frames and the second 100 - 30 = 70. A next caption beyond the media's end counts as
            // absent, so a next caption at 120 still gives 70.
            if (nextCaption == null || nextCaption.Time > parentMedia.Duration)
            {
                return parentMedia.Duration - start;
            }
            return nextCaption.Time - start;
        }

        #endregion

        #region Keyframe Collection Event

        public event EventHandler<KeyframeCollectionChangedEventArgs> CaptionsAddedOrRemoved;

        /// <summary>
        /// Raises only when a handler is attached, since invoking a null delegate throws
        /// NullReferenceException.
        /// </summary>
        protected virtual void OnCaptionsAddedOrRemoved(KeyframeCollectionChangedEventArgs e)
        {
            if (CaptionsAddedOrRemoved != null)
            {
                CaptionsAddedOrRemoved(this, e);
            }
        }

        #endregion
    }
}
