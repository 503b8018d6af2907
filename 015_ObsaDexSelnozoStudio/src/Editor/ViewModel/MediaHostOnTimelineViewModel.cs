/*
 * Acts as a timeline item that hosts its own list of media and tracks. Both lists are keyed by a
 * mixer id drawn from the shared id generator. The constructor registers that id with
 * MediaProvider and TrackProvider, and a change of MixerId moves both registrations to the new id.
 * The media list's change event keeps a clip count that leaves out transitions, and dispose
 * detaches from it. Visible start and end offsets and the start trim are passed on from the host
 * to its child media.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using WPFElementsRes;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public abstract class MediaHostOnTimelineViewModel : MediaViewModelBase,  IMediaListHost
    {
        #region Private variables
        private double _numberOfClips;
        private long _mediaHostStartTrim;
        private ObjectId _mixerId;
        private ObservableCollection<MediaViewModelBase> _mediaList;
        #endregion

        #region Constructor and Destructor
        protected MediaHostOnTimelineViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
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
                                        QuizManager quizManager):
                                            base(pixelsPerFrameProvider,
                                                 projectPropertiesProvider,
                                                 thumbnailProvider,
                                                 editingStateSignaller,
                                                 timelineCommandProvider,
                                                 hotkeyProvider,
                                                 keyframeModifier,
                                                 mediaDragger,
                                                 mediaProvider,
                                                 trackProvider,
                                                 markerManager,
                                                 snaplineManager,
                                                 quizManager)
        {
            // Each host gets a new id at construction, and the media and track lists created below
            // are registered under it.
            _mixerId = (ObjectId)MediaViewModelBase.IdGenerator.Next();

            TrackModifier = trackModifier;

            MediaList = MediaProvider.InitializeNewMediaList(MixerId);
            if (MediaList != null)
            {
                // The subscription happens only when the provider returned a list, and Dispose
                // checks for null in the same way before unsubscribing.
                MediaList.CollectionChanged += HandleMediaListChanged;
            }

            TrackProvider.InitializeNewTrackList(MixerId);
        }

        ~MediaHostOnTimelineViewModel()
        {
            // Runs only when Dispose was not called; it still detaches the collection handler
            // through the same override.
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if(MediaList != null)
                {
                    MediaList.CollectionChanged -= HandleMediaListChanged;
                }
            }
            finally
            {
                // The finally block makes sure base cleanup runs even if detaching the handler
                // throws.
                base.Dispose(disposing);
            }
        }
        #endregion

        private void HandleMediaListChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every kind of collection change triggers a full recount of the list. For example,
            // three clips and two transitions give a count of 3.
            ClipCount = MediaList.Where(x => !(x is TransitionViewModel)).Count();
        }

        public TrackModifier TrackModifier { get; private set; }

        public double ClipCount
        {
            get { return _numberOfClips; }
            set
            {
                // Returning early on an equal value stops redundant notifications when a list
                // change leaves the count unchanged.
                if(_numberOfClips == value)
                {
                    return;
                }
                _numberOfClips = value;
                OnPropertyChanged("ClipCount");
                OnPropertyChanged("ClipCountFormatted");
            }
        }

        public string ClipCountFormatted
        {
            get 
            {
                // The singular resource is used only for exactly one clip. Zero and all other
                // counts use the plural format with the number inserted.
                if(ClipCount == 1)
                {
                    return WPFResources.Manager.GetString("IDS_Group_Clip_Count_Single");
                }
                else
                {
                    return String.Format(WPFResources.Manager.GetString("IDS_Group_Clip_Count_Plural"),ClipCount.ToString());
                }
            }
        }

        public long MediaHostStartTrim
        {
            get { return _mediaHostStartTrim; }
            set
            {
                if(_mediaHostStartTrim == value)
                {
                    return;
                }
                _mediaHostStartTrim = value;
                // Gives each child media the host's start trim as its StartTrimOffset. No change
                // notification is raised for this property itself.
                foreach(MediaViewModelBase m in MediaList)
                {
                    m.StartTrimOffset = _mediaHostStartTrim;
                }
            }
        }

        #region Rollover Functions
        public override void UpdateVisibleStartTime(bool forceUpdate)
        {
            base.UpdateVisibleStartTime(forceUpdate);

            // The children's pixel offsets are recalculated after the host's own visible start
            // time has been updated by the base call.
            MediaProvider.UpdateVisibleStartTimePixelOffsetOfChildren(this);
        }

        public override void UpdateVisibleEndOffset(bool forceUpdate)
        {
            base.UpdateVisibleEndOffset(forceUpdate);

            MediaProvider.UpdateVisibleEndPixelOffsetOfChildren(this);
        }
        #endregion

        #region IMediaListHost Implementation

        public ObservableCollection<String> MediaDisplayNames
        {
            get
            {
                // Builds a new collection on each read, so callers get a snapshot that does not
                // follow later changes to the media.
                return GetMediaDisplayNames();
            }
        }

        private ObservableCollection<String> GetMediaDisplayNames()
        {
            ObservableCollection<String> mediaDisplayNamesCollection = new ObservableCollection<String>();

            ObservableCollection<MediaViewModelBase> mediaVmCollecttion = MediaProvider.MediaList(this.MixerId);
            // A missing or empty list for this mixer id gives an empty collection instead of null.
            if(mediaVmCollecttion != null && mediaVmCollecttion.Count > 0)
            {
                foreach (MediaViewModelBase mediaVm in mediaVmCollecttion)
                {
                    mediaDisplayNamesCollection.Add(mediaVm.DisplayName);
                }
            }

            return mediaDisplayNamesCollection;
        }

        public ObjectId MixerId
        {
            get
            {
                return _mixerId;
            }

            set
            {
                // The ids are compared as long values, and setting the same id does nothing.
                if ((long)_mixerId == (long)value)
                {
                    return;
                }

                // The provider entries are still keyed by the old id, so they are rekeyed first
                // and only then is the field updated. This way lookups through MixerId find the
                // moved lists.
                MediaProvider.ChangeMixerIdOfMediaListHost(_mixerId, value);

                TrackProvider.ChangeMixerIdOfMediaListHost(_mixerId, value);

                _mixerId = value;

                OnPropertyChanged("MixerId");
                // MediaList and Tracks are announced because bindings read them for the new mixer
                // id.
                OnPropertyChanged("MediaList");
                OnPropertyChanged("Tracks");
            }
        }

        public ObservableCollection<MediaViewModelBase> MediaList
        {
            get { return _mediaList; }
            private set
            {
                // Assigning the same list instance again is ignored.
                if (_mediaList == value)
                {
                    return;
                }

                _mediaList = value;
            }
        }

        public ObservableCollection<TrackViewModel> Tracks
        {
            // The provider is queried on every read, so the result always matches the current
            // MixerId.
            get { return TrackProvider.TrackList(MixerId); }
        }

        public Dictionary<ObjectId, TrackProvider.TrackInfo> TrackInfoDictionary
        {
            get { return TrackProvider.TrackInfoDictionary(MixerId); }
        }

        public void RaiseTrackInfoDictionaryChanged()
        {
            // The dictionary raises no change events of its own, so callers use this method after
            // changing it to make bindings read it again.
            OnPropertyChanged("TrackInfoDictionary");
        }

        #endregion
    }
}
