/*
 * Represents one timeline item made of several media joined end to end, and keeps it in step with
 * those child media. The media-type flags are true when any child has that type. StitchTimes holds
 * one entry per join, adjusted by TransitionStartAdjust when stored and adjusted back when a join
 * is undone. Changes to the item's position, stretch, waveform and audio effect are passed on to
 * every child. Two commands let the user split the item at a join or add a track above it.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System.Linq;
    using EditorDataTypes;
    using EditorInterfaces;
    using ObsaDex.SelnozoStudio.Editor.Command;
    using System.Windows.Input;
    
    public class StitchedMediaViewModel : MediaHostOnTimelineViewModel
    {
        #region Constructor
        public StitchedMediaViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
                                          IProjectPropertiesProvider projectPropertiesProvider,
                                          IThumbnailProvider thumbnailProvider,
                                          IEditingStateSignaller editingStateSignaller,
                                          ITimelineCommandProvider timelineCommandProvider,
                                          IHotkeyProvider hotkeyProvider,
                                          IKeyframeModifier keyframeModifier,
                                          MediaDragger mediaDragger,
                                          MediaProvider mediaProvider,
                                          TrackProvider trackProvider,
                                          TrackModifier trackModifier,
                                          MarkerManager markerManager, 
                                          SnaplineManager snaplineManager, 
                                          QuizManager quizManager,
                                          bool isOnline)
            : base(pixelsPerFrameProvider,
                   projectPropertiesProvider,
                   thumbnailProvider,
                   editingStateSignaller,
                   timelineCommandProvider,
                   hotkeyProvider,
                   keyframeModifier,
                   mediaDragger,
                   mediaProvider,
                   trackProvider,
                   trackModifier,
                   markerManager,
                   snaplineManager,
                   quizManager)
        {            
            StitchTimes = new System.Collections.ObjectModel.ObservableCollection<StitchViewModel>();
            _isOnline = isOnline;
        }
        #endregion

        #region Destructor

        ~StitchedMediaViewModel()
        {
            Dispose(false);
        }

        /// <summary>
        /// The handler is removed inside try, so base cleanup in finally still runs even if that
        /// step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (MediaList != null)
                {
                    MediaList.CollectionChanged -= HandleMediaListChanged;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Private methods

        private void HandleMediaListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only real clips are counted: three clips joined by two transitions fill MediaList
            // with five entries and give a ClipCount of 3.
            ClipCount = MediaList.Where(x => !(x is TransitionViewModel)).Count();
        }
        #endregion

        #region public properties

       public override string DisplayName
       {
           get { return _displayName; }
           set
           {
               _displayName = value; 
               OnPropertyChanged("DisplayName");
           }
       }

       public override bool IsVisual
       {
           get
           {
               return MediaList.Any(media => media.IsVisual);
           }
       }

       public override bool IsCamrec
       {
           get
           {
               return MediaList.Any(media => media.IsCamrec);
           }
       }

       public override bool IsTrec
       {
           get
           {
               return MediaList.Any(media => media.IsTrec);
           }
       }

       public override bool IsCamrecOrTrec
       {
           get
           {
               return MediaList.Any(media => media.IsCamrecOrTrec);
           }
       }

        public override bool IsVideo
        {
            get
            {
                return MediaList.Any(media => media.IsVideo);
            }
        }

        public override bool HasAudio
        {
            get
            {
                return MediaList.Any(media => media.HasAudio);
            }
        }

        public override bool IsCamrecOrVideo
        {
            get
            {
                return MediaList.Any(media => media.IsCamrecOrVideo);
            }
        }

        public override bool IsCamrecOrVideoOrAudio
        {
            get
            {
                return MediaList.Any(media => media.IsCamrecOrVideoOrAudio);
            }
        }

        public override bool IsUnified
        {
            get
            {
                // True only when a single child has both the Video and the Audio flag; one
                // video-only child and one audio-only child do not count.
                return MediaList.Any(media => ((media.MediaType & ObsaDex.SelnozoStudio.EditorInterfaces.MediaTypes.Video) != 0) &&
                                              ((media.MediaType & ObsaDex.SelnozoStudio.EditorInterfaces.MediaTypes.Audio) != 0));
            }
        }

        public override double TotalHeight
        {
            get 
            {
                // Adds the keyframe panel and the top panel for composite items to the base
                // height.
                return Height + KeyframePanelHeight + CompositeTopPanelHeight;
            }
        }

        #endregion Public properties

        #region Commands

        #region Insert Track At Top

        private void InsertTrackAtTop()
        {
            // Acts on this item's mixer, so the new track goes above the track holding this group.
            TrackModifier.RequestInsertTrackAtTop(MixerId);
        }

        public ICommand InsertTrackAtTopCommand
        {
            get
            {
                // Created on first use and reused after; it can always run.
                return _insertTrackAtTopCommand ?? (_insertTrackAtTopCommand = new RelayCommand(InsertTrackAtTop, () => true));
            }
        }
        #endregion

        #region Unstitch

        private void Unstitch(StitchViewModel stitch)
        {
            if (stitch == null)
            {
                return;
            }

            // Removes the TransitionStartAdjust that UpdateStitchTimes added, so the media manager
            // gets the join time in its own terms.
            double time = stitch.StitchTime - TransitionStartAdjust;
            MediaManager.Unstitch(MediaId, time);
        }

        public ICommand UnstitchCommand
        {
            get
            {
                // Disabled for a missing stitch or one at time zero or earlier, which matches the
                // null check in Unstitch.
                return _unstitchCommand ?? (_unstitchCommand = new RelayCommand<StitchViewModel>(Unstitch, stitch => stitch != null && stitch.StitchTime > 0));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The base update runs first so the children's pixel offsets are worked out after the
        /// group's own start has been updated.
        /// </summary>
        public override void UpdateVisibleStartTime(bool forceUpdate)
        {
            base.UpdateVisibleStartTime(forceUpdate);
            MediaProvider.UpdateVisibleStartTimePixelOffsetOfChildren(this);
        }

        public override void UpdateVisibleEndOffset(bool forceUpdate)
        {
            base.UpdateVisibleEndOffset(forceUpdate);
            MediaProvider.UpdateVisibleEndPixelOffsetOfChildren(this);
        }

        #region StitchTimes

        public System.Collections.ObjectModel.ObservableCollection<StitchViewModel> StitchTimes
        {
            get 
            { 
                return _stitchTimes; 
            }
            set 
            { 
                _stitchTimes = value; 
                OnPropertyChanged("StitchTimes");
            }
        }

        protected override void stretchChanged()
        {
            base.stretchChanged();
            // Children are told after the base class has handled the group's own stretch.
            NotifyInternalMediaStretchChanged();
        }

        /// <summary>
        /// Syncs StitchTimes with the new list by index, so existing entries and their bindings are
        /// reused. Each time is shifted by TransitionStartAdjust and floored: with an adjust of 15,
        /// 100.6 becomes 115. Extra entries are appended. Surplus entries are removed from the end,
        /// so with four old entries and two new times, entries 3 then 2 are removed and no index
        /// shifts during removal. A null list changes nothing; an empty list removes every entry.
        /// </summary>
        public override void UpdateStitchTimes(System.Collections.Generic.List<double> newStitchTimes)
        {
            if (newStitchTimes == null)
            {
                return;
            }

            int count = newStitchTimes.Count;
            for (int i = 0; i < count; ++i)
            {
                double time = System.Math.Floor(newStitchTimes[i] + TransitionStartAdjust);
                if (StitchTimes.Count <= i)
                {
                    StitchTimes.Add(new StitchViewModel(time));
                }
                else
                {
                    StitchTimes[i].StitchTime = time;
                }
            }

            if (StitchTimes.Count > count)
            {
                for (int i = StitchTimes.Count - 1; i >= count; --i)
                {
                    StitchTimes.RemoveAt(i);                                        
                }
            }
        }

        private void NotifyInternalMediaStretchChanged()
        {
            // The children are looked up by mixer id; if the provider returns no list, nothing is
            // notified.
            var mediaList = MediaProvider.MediaList(this.MixerId);
            if (mediaList == null)
            {
                return;
            }
            foreach (MediaViewModelBase media in mediaList)
            {
                media.ParentStretchChange();
            }
        }
        #endregion StitchTimes

        #region Properties

        public bool IsSmartFocusToolTipOpen
        {
            get
            {
                return _isSmartFocusToolTipOpen;
            }
            set
            {
                _isSmartFocusToolTipOpen = value;
                OnPropertyChanged("IsSmartFocusToolTipOpen");
            }
        }

        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                // Repeated sets of the same value are ignored, so thumbnails refresh only when the
                // item goes from offline to online.
                if (_isOnline == value)
                {
                    return;
                }

                _isOnline = value;
                OnPropertyChanged("IsOnline");
                if (_isOnline == true)
                {
                    _thumbnailProvider.UpdateThumbnail(this);
                }
            }
        }

        public override void UpdateWaveformLayout()
        {
            foreach(MediaViewModelBase media in this.MediaList)
            {
                media.UpdateWaveformLayout();
            }
        }

        public override bool HasAudioEffect
        {
            get
            {
                return _hasAudioEffect;
            }
            set 
            {
                // Only a real change notifies; the children are notified before the group itself.
                if (_hasAudioEffect == value)
                {
                    return;
                }

                _hasAudioEffect = value;

                foreach (MediaViewModelBase child in MediaList)
                {
                    child.HasAudioEffectChanged();
                }
                this.HasAudioEffectChanged();
            }
        }

        #endregion

        /// <summary>
        /// Returns the stitch nearest the frame among those at most frameBuffer frames from it, or
        /// null if none. Stitches at or before 0, or at or after Duration, are never matched. With
        /// the default buffer of 0, only an exact frame matches. With stitches at 100 and 130,
        /// frame 118 and buffer 15, only 130 is within range (12 frames), so it is returned.
        /// OrderBy keeps list order on ties, so the earlier stitch wins.
        /// </summary>
        public StitchViewModel StitchNearFrame(long frame, long frameBuffer = 0)
        {
            var nearStitches = StitchTimes.Where(stitch 
                => stitch.StitchTime > 0                                
                && stitch.StitchTime < Duration
                && System.Math.Abs(stitch.StitchTime - frame) <= frameBuffer);

            var nearestStitch = nearStitches.OrderBy(stitch =>System.Math.Abs(stitch.StitchTime - frame)).FirstOrDefault();

            return nearestStitch;
        }

        #region Private members

        private string _displayName;
        private ICommand _insertTrackAtTopCommand;
        private ICommand _unstitchCommand;
        private System.Collections.ObjectModel.ObservableCollection<StitchViewModel> _stitchTimes;
        private bool _isSmartFocusToolTipOpen = false;
        private bool _isOnline = false;  // This indicates if the editor window is online or not.  If offline, we don't need thumbnails.
        private bool _hasAudioEffect = false;

        #endregion
    }
}
