/*
 * Represents one track of a mixer for the timeline view. It exposes the track's media, height,
 * lock and hide state, name and index as bindable properties, and turns user actions into
 * TrackModifier requests instead of changing state itself. Media are read live from MediaProvider
 * by track id, and height is read from TrackProvider through the root track id. The index is kept
 * in step by listening to the mixer's track list, which also drives the default name; Dispose
 * detaches that listener. Commands are created lazily on first access and then cached.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using WPFElementsRes;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class TrackViewModel : RenamableViewModel, IDisposable
    {
        private readonly MediaProvider _mediaProvider;
        private readonly MediaManager _mediaManager;
        private System.Windows.Input.ICommand _toggleLockedCommand;
        private System.Windows.Input.ICommand _toggleHideCommand;
        private System.Windows.Input.ICommand _insertTrackAboveCommand;
        private System.Windows.Input.ICommand _insertTrackBelowCommand;
        private System.Windows.Input.ICommand _removeTrackCommand;
        private System.Windows.Input.ICommand _removeEmptyTracksCommand;
        private System.Windows.Input.ICommand _removeEmptyTracksCommandInGroup;
        private System.Windows.Input.ICommand _selectAllMediaOnTrackCommand;
        private bool _isLocked;
        private bool _isHidden;
        private string _hideTrackTooltipText;
        private int _trackIndex;
        /// <summary>
        /// NonObjectId means the track has no root track; ChangeRootTrack sets or clears it.
        /// </summary>
        private ObjectId _rootTrackId = ReservedObjectId.NonObjectId;
        private string _trackName;
        /// <summary>
        /// When true, rename, lock, hide, remove and select-all are all disabled.
        /// </summary>
        private bool _isTempTopTrack;

        public TrackProvider TrackProvider { get; private set; }
        public TrackModifier TrackModifier { get; private set; }
        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }
        public ITimelineCommandProvider TimelineCommandProvider { get; private set; }
        public IGroupCommandProvider GroupCommandProvider { get; private set; }

        public TrackViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
                                MediaProvider mediaProvider,
                                MediaManager mediaManager,
                                TrackProvider trackProvider,
                                TrackModifier trackModifier,
                                ITimelineCommandProvider timelineCommandProvider,
                                ObjectId trackId,
                                ObjectId parentMixerId,
                                IGroupCommandProvider groupCommandProvider = null)
        {
            PixelsPerFrameProvider = pixelsPerFrameProvider;
            _mediaProvider = mediaProvider;
            _mediaManager = mediaManager;
            TrackProvider = trackProvider;
            TrackModifier = trackModifier;
            TimelineCommandProvider = timelineCommandProvider;
            GroupCommandProvider = groupCommandProvider;
            ParentMixerId = parentMixerId;
            TrackId = trackId;

            // TrackIndex stays 0 until the first change to this list, because only
            // TrackListChanged assigns it.
            TrackProvider.TrackList(ParentMixerId).CollectionChanged += TrackListChanged;
        }

        public void Dispose()
        {
            // ParentMixerId is set only in the constructor, so this detaches from the same mixer's
            // list that was subscribed to.
            TrackProvider.TrackList(ParentMixerId).CollectionChanged -= TrackListChanged;
        }

        private void ToggleTrackLocked()
        {
            // Only requests the opposite state; the IsLocked field changes later, when its setter
            // is called from outside.
            TrackModifier.RequestChangeIsLocked(TrackId, !IsLocked);
        }

        private void ToggleTrackHidden()
        {
            TrackModifier.RequestChangeIsHidden(TrackId, !IsHidden);
        }

        private void InsertTrackAbove()
        {
            // Index 0 is the bottom track (see IsBottomTrack), so "above" is index + 1. For a
            // track at index 2, above inserts at 3 and below inserts at 2, this track's own index.
            TrackModifier.RequestInsertTrack(ParentMixerId, TrackIndex + 1);
        }

        private void InsertTrackBelow()
        {
            TrackModifier.RequestInsertTrack(ParentMixerId, TrackIndex);
        }

        private void RemoveTrack()
        {
            TrackModifier.RequestRemoveTrack(TrackId);
        }

        private void RemoveEmptyTracks()
        {
            TrackModifier.RequestRemoveEmptyTracks(ParentMixerId);
        }

        public void AddMediasToTrack(long offset, string[] files)
        {
            TrackModifier.RequestAddMediasToTrack(TrackId, offset, files);
        }

        public void AddAssetsToTrack(long offset, string[] files)
        {
            TrackModifier.RequestAddAssetsToTrack(TrackId, offset, files);
        }

        public void AddTransitionToMediaStart(ObjectId mediaId, string transitionName)
        {
            TrackModifier.RequestAddTransitionToMediaStart(mediaId, transitionName);
        }

        public void AddTransitionToMediaEnd(ObjectId mediaId, string transitionName)
        {
            TrackModifier.RequestAddTransitionToMediaEnd(mediaId, transitionName);
        }

        public MediaViewModelBase MediaWithId(ObjectId id)
        {
            return MediaList.FirstOrDefault(x => x.MediaId == id);
        }

        public bool ContainsMediaWithId(ObjectId id)
        {
            return MediaWithId(id) != null;
        }

        public void RaiseHeightChanged()
        {
            OnPropertyChanged("Height");
        }

        public void RequestChangeHeight(double newHeight)
        {
            // Skips the request when the height already matches.
            if (Height != newHeight)
            {
                TrackModifier.RequestChangeHeight(TrackId, newHeight);
            }
        }

        public override void RequestRename(string newName)
        {
            // Renaming to the name already displayed sends nothing.
            if (VisibleTrackName != newName)
            {
                // Entering exactly the generated default name stores empty text, so
                // VisibleTrackName keeps following the index-based default instead of fixing it as
                // a literal name.
                if (DefaultTrackName == newName)
                {
                    TrackModifier.RequestChangeText(TrackId, "");
                    return;
                }
                TrackModifier.RequestChangeText(TrackId, newName);
            }
        }

        public override bool CanRename()
        {
            // Temporary tracks and the temporary top track cannot be renamed.
            return !TrackProvider.TemporaryTracks.Contains(this) && !IsTempTopTrack;
        }

        public override void StartTextEdit()
        {
            TrackModifier.StartTextEditOnTimeline(ToString());
        }

        public override void EndTextEdit()
        {
            TrackModifier.EndTextEditOnTimeline(ToString());
        }

        public void ChangeRootTrack(TrackViewModel trackVm)
        {
            if (trackVm == null)
            {
                // Null clears the root. Setting RootTrackId also raises a Height change, because
                // height is looked up through it.
                RootTrackId = ReservedObjectId.NonObjectId;
                return;
            }

            RootTrackId = trackVm.TrackId;
        }

        #region Commands
        public System.Windows.Input.ICommand ToggleLockedCommand
        {
            get
            {
                // The can-execute lambda is evaluated on each query, so it reflects the current
                // IsTempTopTrack even though the command itself is cached.
                return _toggleLockedCommand ??
                       (_toggleLockedCommand = new RelayCommand(ToggleTrackLocked, () => !IsTempTopTrack));
            }
        }

        public System.Windows.Input.ICommand ToggleHideCommand
        {
            get
            {
                return _toggleHideCommand ??
                       (_toggleHideCommand = new RelayCommand(ToggleTrackHidden, () => !IsTempTopTrack));
            }
        }

        public System.Windows.Input.ICommand InsertTrackAboveCommand
        {
            get
            {
                return _insertTrackAboveCommand ??
                       (_insertTrackAboveCommand = new RelayCommand(InsertTrackAbove, () => true));
            }
        }

        public System.Windows.Input.ICommand InsertTrackBelowCommand
        {
            get
            {
                return _insertTrackBelowCommand ??
                       (_insertTrackBelowCommand = new RelayCommand(InsertTrackBelow, () => true));
            }
        }

        public System.Windows.Input.ICommand RemoveTrackCommand
        {
            get
            {
                // A group host allows removal down to one track, any other host down to two. With
                // 2 tracks in a non-group mixer, Count > 2 fails and the command is disabled. The
                // lambda captures the minTracks computed on the access that creates the command.
                var minTracks = _mediaProvider.MediaListHostWithMixerId(ParentMixerId) is GroupViewModel ? 1 : 2;

                return _removeTrackCommand ??
                       (_removeTrackCommand =
                        new RelayCommand(RemoveTrack,
                                         () => !IsLocked &&
                                            TrackProvider.TrackList(ParentMixerId).Count > minTracks &&
                                            !IsTempTopTrack));
            }
        }

        public System.Windows.Input.ICommand RemoveEmptyTracksCommand
        {
            get
            {
                return _removeEmptyTracksCommand ??
                       (_removeEmptyTracksCommand =
                        new RelayCommand(RemoveEmptyTracks, () => TrackProvider.CanRemoveEmptyTracks(ParentMixerId)));
            }
        }

        /// <summary>
        /// Runs the same RemoveEmptyTracks action as above; only the can-execute check differs.
        /// </summary>
        public System.Windows.Input.ICommand RemoveEmptyTracksInGroupCommand
        {
            get
            {
                return _removeEmptyTracksCommandInGroup ??
                       (_removeEmptyTracksCommandInGroup =
                        new RelayCommand(RemoveEmptyTracks,
                                         () => TrackProvider.CanRemoveEmptyTracksInGroup(ParentMixerId)));
            }
        }

        private void SelectAllMediaOnTrack()
        {
            // Clearing first leaves only this track's media selected. Passing multiple = true
            // keeps each earlier selection while adding the next.
            _mediaManager.ClearMediaSelection();
            foreach (MediaViewModelBase m in MediaList)
            {
                _mediaManager.SetIsMediaSelected(m.MediaId, true, true);
            }
        }

        public System.Windows.Input.ICommand SelectAllMediaOnTrackCommand
        {
            get
            {
                return _selectAllMediaOnTrackCommand ??
                       (_selectAllMediaOnTrackCommand =
                        new RelayCommand(SelectAllMediaOnTrack,
                                         () => !IsLocked && !IsHidden && !IsTempTopTrack && MediaList.Count > 0));
            }
        }
        #endregion Commands

        #region Properties
        public ObservableCollection<MediaViewModelBase> MediaList
        {
            // Not cached: each access asks the provider, so MediaCount and the select-all check
            // see the current list.
            get { return _mediaProvider.MediaListOnTrack(TrackId); }
        }

        public long MediaCount
        {
            get
            {
                return MediaList.Count;
            }
        }

        public ObjectId TrackId { get; private set; }
        public ObjectId ParentMixerId { get; private set; }

        public double Height
        {
            // Read with both the track id and the root id, but written under RootTrackId alone;
            // for a track with a root, setting it changes the stored height of that root.
            get { return TrackProvider.GetTrackHeight(TrackId, RootTrackId); }
            set
            {
                if (TrackProvider.GetTrackHeight(TrackId, RootTrackId) == value)
                {
                    return;
                }
                TrackProvider.SetTrackHeight(RootTrackId, value);
                OnPropertyChanged("Height");
            }
        }

        public bool IsNotEditable
        {
            get { return IsLocked || IsHidden; }
        }

        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                    // IsNotEditable is derived from IsLocked and IsHidden, so it is notified
                    // together with each of them.
                    OnPropertyChanged("IsNotEditable");
                }
            }
        }

        public bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                if (_isHidden != value)
                {
                    _isHidden = value;
                    OnPropertyChanged("IsHidden");
                    OnPropertyChanged("IsNotEditable");
                    OnPropertyChanged("HideTrackTooltipText");
                }
            }
        }

        public string HideTrackTooltipText
        {
            get
            {
                // Recomputed on every read: it picks the turn-on text while hidden and the
                // turn-off text while visible.
                _hideTrackTooltipText = _isHidden
                                            ? string.Format(WPFResources.Manager.GetString(
                                                "IDS_Tooltip_Turn_On_Track"))
                                            : string.Format(WPFResources.Manager.GetString("IDS_Tooltip_Turn_Off_Track"));
                return _hideTrackTooltipText;
            }
        }

        public int TrackIndex
        {
            get
            {
                return _trackIndex;
            }
            private set
            {
                if (_trackIndex != value)
                {
                    _trackIndex = value;
                    OnPropertyChanged("TrackIndex");
                    // VisibleTrackName and IsBottomTrack both depend on the index, so they are
                    // notified with it.
                    OnPropertyChanged("VisibleTrackName");
                    OnPropertyChanged("IsBottomTrack");
                }
            }
        }

        public bool IsBottomTrack
        {
            get { return TrackIndex == 0; }
        }

        private void TrackListChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the mixer's track list, including moves of other tracks, makes this
            // track recompute its own position.
            TrackIndex = TrackProvider.GetIndexOfTrack(this);
        }

        private string DefaultTrackName
        {
            // The default name is numbered from 1, so index 0 is formatted with 1.
            get { return string.Format(WPFResources.Manager.GetString("IDS_Track_Default_Name"), TrackIndex + 1); }
        }

        public string VisibleTrackName
        {
            get
            {
                // A null or empty name falls back to the default; RequestRename relies on this
                // when it stores empty text.
                if (TrackName == null || TrackName == "")
                    return DefaultTrackName;

                return TrackName;
            }
        }

        public string TrackName
        {
            get
            {
                return _trackName;
            }
            set
            {
                if (_trackName != value)
                {
                    _trackName = value;
                    OnPropertyChanged("TrackName");
                    OnPropertyChanged("VisibleTrackName");
                }
            }
        }

        public ObjectId RootTrackId
        {
            get
            {
                return _rootTrackId;
            }
            set
            {
                if (_rootTrackId != value)
                {
                    _rootTrackId = value;
                    OnPropertyChanged("RootTrackId");
                    OnPropertyChanged("Height");
                }
            }
        }

        public bool IsTempTopTrack
        {
            get
            {
                return _isTempTopTrack;
            }
            set
            {
                // Unlike the other setters, this one notifies even when the value is unchanged.
                _isTempTopTrack = value;
                OnPropertyChanged("IsTempTopTrack");
            }
        }
        #endregion Properties
    }

}
