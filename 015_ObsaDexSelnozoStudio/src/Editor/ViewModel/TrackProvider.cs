/*
 * Keeps the timeline's track view models in one list per mixer id, along with stored heights for
 * the tracks of the root mixer. From these it answers layout questions: each track's height, its
 * offset from the bottom of its list, and its distance from the timeline bottom through nested
 * groups. A nested track maps onto a root track by adding its own index to the root index of its
 * group's track, and its height follows that root track's stored height. Adding to a loaded list,
 * removing and reindexing all end by refreshing media root tracks and the empty top track marked
 * IsTempTopTrack, which is given MinimumHeight. Tracks added while media is dragged are held in
 * TemporaryTracks until the drag ends, when listeners are told to re-read their heights.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class TrackProvider : ViewModelBase
    {
        /// <summary>
        /// Fallback height for a track with no stored height, an unresolved root, or a nested track
        /// whose root is missing, temporary or the temp top track; also the average when no regular
        /// root track exists.
        /// </summary>
        public const double DefaultTrackHeight = 62;
        /// <summary>
        /// SetTrackHeight clamps each requested height into MinimumHeight..MaximumHeight, so 10
        /// becomes 40 and 500 becomes 400; MinimumHeight is also the height given to the temp top
        /// track outside a drag.
        /// </summary>
        public const double MinimumHeight = 40;
        public const double MaximumHeight = 400;

        /// <summary>
        /// Used to look up the media list host for a mixer id, to convert global frames to mixer
        /// time and to find media at a frame.
        /// </summary>
        private readonly MediaProvider _mediaProvider;
        /// <summary>
        /// Its MixerId keys the root track list, which the constructor and ResetAll create so the
        /// unchecked lookups below do not fail.
        /// </summary>
        private readonly IMediaListHost _rootMediaListHost;

        private bool _isResizingTrack;
        /// <summary>
        /// Backing field for TemporaryTracks, where tracks added while media is being dragged are
        /// collected.
        /// </summary>
        private ObservableCollection<TrackViewModel> _temporayTracks;
        private bool _isMediaDragging;

        /// <summary>
        /// One observable list per mixer id, filled through insertTrackInDictionary, which keeps
        /// each list ordered by TrackIndex as long as the inserted indices are consistent.
        /// </summary>
        private Dictionary<ObjectId, ObservableCollection<TrackViewModel>> TracksDictionary { get; set; }

        /// <summary>
        /// Stored heights keyed by track id, for tracks of the root mixer only; nested tracks read
        /// their root track's entry, and SetTrackHeight ignores ids that have no entry.
        /// </summary>
        private Dictionary<ObjectId, double> RootTrackHeights { get; set; }

        public TrackProvider(MediaProvider mediaProvider, IMediaListHost rootMediaListHost)
        {
            _mediaProvider = mediaProvider;
            _rootMediaListHost = rootMediaListHost;

            TracksDictionary = new Dictionary<ObjectId, ObservableCollection<TrackViewModel>>();
            RootTrackHeights = new Dictionary<ObjectId, double>();
            TemporaryTracks = new ObservableCollection<TrackViewModel>();
            IsMediaDragging = false;

            // The root list must exist from the start because AverageTrackHeight,
            // UpdateCollapsedTrack and GetTrackAtIndex index it without checking.
            InitializeNewTrackList(rootMediaListHost.MixerId);
        }

        public bool IsResizingTrack
        {
            get { return _isResizingTrack; } 
            set
            {
                _isResizingTrack = value;
                OnPropertyChanged("IsResizingTrack");
            }
        }

        public ObservableCollection<TrackViewModel> TemporaryTracks
        {
            get { return _temporayTracks; }
            private set
            {
                _temporayTracks = value;
                OnPropertyChanged("TemporaryTracks");
            }
        }

        public bool IsMediaDragging
        {
            get
            {
                return _isMediaDragging;
            }
            set
            {
                // Runs only on the true-to-false transition with something pending. The tracks are
                // copied before clearing because GetTrackHeight and GetRootTrackHeight check
                // TemporaryTracks, so it must already be empty when listeners re-query heights.
                if (!value && _isMediaDragging && TemporaryTracks.Count > 0)
                {
                    var temp = new ObservableCollection<TrackViewModel>();
                    foreach (var track in TemporaryTracks) temp.Add(track);
                    TemporaryTracks.Clear();
                    OnPropertyChanged("TemporaryTracks");
                    foreach (var track in temp)
                    {
                        // A track removed during the drag is in no list, so MixerIdOfTrack returns
                        // 0 and no host is notified for it.
                        if (MixerIdOfTrack(track.TrackId) != 0) RaiseHeightChanged(track.TrackId);
                    }
                }

                _isMediaDragging = value;
            }
        }

        public double AverageTrackHeight
        {
            get
            {
                // The temp top track is left out, and each track's own Height is read rather than
                // RootTrackHeights. Example: regular root tracks of 62 and 100 average to 81.
                var tracks = TracksDictionary[_rootMediaListHost.MixerId].Where(track => !track.IsTempTopTrack).ToList();
                if (!tracks.Any())
                    return DefaultTrackHeight;

                return tracks.Average(x => x.Height);
            }
        
            set
            {
                // Asks every root track, including the temp top track, to change to the given
                // height; how each one responds is left to the track.
                var height = value;
                var items = TracksDictionary[_rootMediaListHost.MixerId];
                foreach (var item in items)
                {
                    item.RequestChangeHeight(height);
                }
            }
        }


        public void ResetAll()
        {
            // Every track of every mixer is disposed before the lists are dropped.
            foreach (var pair in TracksDictionary)
            {
                foreach (var track in pair.Value)
                {
                    track.Dispose();
                }
                pair.Value.Clear();
            }
            TracksDictionary.Clear();
            RootTrackHeights.Clear();
            TemporaryTracks.Clear();
            // TemporaryTracks is already empty, so the setter's notification branch does not run.
            IsMediaDragging = false;

            // The root list has to be re-created before the update calls, which index it directly;
            // with the list empty, UpdateCollapsedTrack returns at once.
            InitializeNewTrackList(_rootMediaListHost.MixerId);

            // We could also call _mediaProvider.UpdateAllRootTracks() but here we only care about the root track list
            UpdateAllRootTrackIds();

            UpdateCollapsedTrack();
        }

        public Dictionary<ObjectId, TrackInfo> TrackInfoDictionary(ObjectId mixerId)
        {
            // Tracks are laid out from index 0 at the bottom upward, so each offset is the sum of
            // the heights below it. Example: heights 62, 100 and 40 give offsets 0, 62 and 162.
            // The running total relies on ToDictionary calling the value selector once per track,
            // in order. A missing mixer id throws KeyNotFoundException, and a repeated track id
            // throws ArgumentException.
            var currentOffset = 0.0;
            return TracksDictionary[mixerId].OrderBy(x => x.TrackIndex)
                .ToDictionary(trackViewModel => trackViewModel.TrackId, trackViewModel =>
                    {
                        var info = new TrackInfo
                        {
                            Height = GetTrackHeight(trackViewModel.TrackId, trackViewModel.RootTrackId),
                            OffsetFromBottom = currentOffset
                        };
                        currentOffset += info.Height;
                        return info;
                    }
                );
        }

        /// <summary>
        /// Height and OffsetFromBottom of one track within its mixer's list, as built by
        /// TrackInfoDictionary.
        /// </summary>
        public struct TrackInfo
        {
            public double Height { get; set; }
            public double OffsetFromBottom { get; set; }
        }


        public double GetTrackHeight(ObjectId trackId, ObjectId rootTrackId)
        {
            // A root id of zero or below means no root track was resolved.
            if (rootTrackId <= 0)
                return DefaultTrackHeight;

            // A nested track takes its root track's height. If that root is missing from the root
            // list, is the temp top track, or was added during the current drag, the nested track
            // gets DefaultTrackHeight instead.
            if (trackId != rootTrackId)
            {
                var track = GetTrack(_rootMediaListHost.MixerId, rootTrackId);

                if (track == null || track.IsTempTopTrack || TemporaryTracks.Contains(track))
                    return DefaultTrackHeight;
            }

            return GetRootTrackHeight(rootTrackId);
        }

        //This function is used by RowDefinitions on the Timeline
        //Keep this function here!
        //Don't use GetHeightFromTopOfTrackToBottomOfTimeline. Will result in recursive calling of math which will cause timeline to flicker
        private double GetRootTrackHeight(ObjectId rootTrackId)
        {
            var track = GetTrack(_rootMediaListHost.MixerId, rootTrackId);
            // The temp top track shrinks to MinimumHeight, except while it sits in
            // TemporaryTracks, when it falls through to its stored height.
            if (track != null && track.IsTempTopTrack && !TemporaryTracks.Contains(track))
            {
                return MinimumHeight;
            }

            // Ids without a stored entry get DefaultTrackHeight.
            return RootTrackHeights.ContainsKey(rootTrackId) ? RootTrackHeights[rootTrackId] : DefaultTrackHeight;
        }

        public double GetHeightFromTopOfTrackToBottomOfTimeline(ObjectId trackId)
        {
            var result = 0.0;
            // GetTrack returns null for an unknown id, so trackId must be in a loaded list or the
            // next line throws.
            var track = GetTrack(trackId);

            var nextMediaHost = _mediaProvider.MediaListHostWithMixerId(track.ParentMixerId);
            // For a track inside a group, the group's own top distance is computed first,
            // recursing up to the root. The group's Height is then taken off and its
            // CompositeKeyframePanelHeight added, giving the base on which this track's list is
            // stacked.
            if (nextMediaHost is GroupViewModel)
            {
                var groupViewModel = nextMediaHost as GroupViewModel;
                result = GetHeightFromTopOfTrackToBottomOfTimeline(groupViewModel.TrackId);                
                result -= groupViewModel.Height;
                result += groupViewModel.CompositeKeyframePanelHeight;
            }

            var trackInfo = TrackInfoDictionary(track.ParentMixerId)[trackId];
            // Adds the track's offset and height within its own list. Example: for root tracks
            // with heights 62 and 100, the second track gives 62 + 100 = 162.
            result += trackInfo.OffsetFromBottom + trackInfo.Height;

            return result;
        }
        //DO NOT CALL THIS FROM THE DYNAMIC VIEW
        public void SetTrackHeight(ObjectId rootTrackId, double newHeight)
        {
            // Clamped first, so a request of 500 is stored as 400.
            newHeight = Math.Max(MinimumHeight, Math.Min(MaximumHeight, newHeight));
            // Only root track ids that have an entry are updated and notified; any other id
            // changes nothing, but AverageTrackHeight is still announced.
            if (RootTrackHeights.ContainsKey(rootTrackId))
            {
                RootTrackHeights[rootTrackId] = newHeight;
                this.RaiseHeightChanged(rootTrackId);
            }
            OnPropertyChanged("AverageTrackHeight");
        }

        private void RaiseHeightChanged(ObjectId trackId)
        {
            // Notification starts from the host of the mixer that holds the track, so only that
            // host and the hosts nested in it are told.
            var foundMixerId = MixerIdOfTrack(trackId);
            var mediaListHost = _mediaProvider.MediaListHostWithMixerId(foundMixerId);
            RaiseHeightChanged(mediaListHost, trackId);
        }

        private static void RaiseHeightChanged(IMediaListHost mediaListHost, ObjectId trackId)
        {
            // Walks the whole subtree: the host's track info, every track's height, each media
            // rooted on trackId, and, recursively, every media that is itself a list host.
            mediaListHost.RaiseTrackInfoDictionaryChanged();
            foreach (var track in mediaListHost.Tracks)
            {
                track.RaiseHeightChanged();
                foreach (var media in track.MediaList)
                {
                    if (media.RootTrackId == trackId) media.RaiseHeightChanged();
                    if (media is IMediaListHost) RaiseHeightChanged(media as IMediaListHost, trackId);
                }
            }
        }

        public void StartTrackResize(TrackViewModel trackVM = null)
        {
            // Before the temp top track is resized, its InsertTrackAboveCommand runs with a null
            // parameter; a null trackVM only sets the flag.
            if (trackVM != null && trackVM.IsTempTopTrack)
                trackVM.InsertTrackAboveCommand.Execute(null);

            IsResizingTrack = true;
        }

        public void EndTrackResize()
        {
            IsResizingTrack = false;
        }

        public void ChangeTrackHeightToDefault(ObjectId trackId)
        {
            // Throws for an unknown id because GetTrack returns null. A nested track resets its
            // root track, whose height every track nested on that root follows; nothing happens
            // when the root has no stored height.
            var track = GetTrack(trackId);
            if (RootTrackHeights.ContainsKey(track.RootTrackId))
            {
                var root = GetTrack(track.RootTrackId);
                root.RequestChangeHeight(DefaultTrackHeight);
            }

     
        }

        public void ChangeAllTrackHeightsToDefault()
        {
            // Ids are gathered into a separate list first, so the resets do not run while the root
            // ObservableCollection is being enumerated. The temp top track is skipped.
            var trackIds = new List<ObjectId>();
            
            var tracks = TrackList(_rootMediaListHost.MixerId);
            foreach (var track in tracks.Where(track => !track.IsTempTopTrack))
            {
                trackIds.Add(track.TrackId);                
            }

            foreach (var trackId in trackIds)
            {
                ChangeTrackHeightToDefault(trackId);
            }
        }
  
        private ICommand _changeAllTrackHeightsToDefaultCommand;
        public ICommand ChangeAllTrackHeightsToDefaultCommand
        {
            get
            {
                // Created on first access and always executable.
                return _changeAllTrackHeightsToDefaultCommand ?? 
                    (_changeAllTrackHeightsToDefaultCommand = new RelayCommand(ChangeAllTrackHeightsToDefault, () => true));
            }
        }
        
        public bool IsMixerIdActive(ObjectId mixerId)
        {
            return TracksDictionary.ContainsKey(mixerId);
        }

        public ObservableCollection<TrackViewModel> InitializeNewTrackList(ObjectId mixerId)
        {
            // For a mixer that already has a list, this returns a new, detached empty list rather
            // than the stored one; only the first call hands out the live list.
            if (TracksDictionary.ContainsKey(mixerId))
                return new ObservableCollection<TrackViewModel>();

            TracksDictionary.Add(mixerId, new ObservableCollection<TrackViewModel>());
            return TracksDictionary[mixerId];
        }

        public ObservableCollection<TrackViewModel> TrackList(ObjectId mixerId)
        {
            // A missing mixer gives a fresh empty list that is not stored, so adding to it has no
            // effect.
            if (!TracksDictionary.ContainsKey(mixerId))
                return new ObservableCollection<TrackViewModel>();
            return TracksDictionary[mixerId];
        }

        /// <summary>
        /// This method returns true if there are tracks that can be removed (i.e. empty tracks), but 
        /// will leave at least one track left. This is essentially the check for whether the remove option
        /// on the root track should be enabled or not. 
        /// </summary>
        public bool CanRemoveEmptyTracks(ObjectId mixerId)
        {
            const int MinimumTracksThatCouldBeRemoved = 2;

            var tracks = TrackList(mixerId);

            // Examples: 2 tracks give false even if both are empty; 3 tracks with 2 empty give
            // true; 3 tracks with 1 empty give false; 0 or 1 track gives false, since fewer than
            // two can be empty.
            if (tracks.Count == MinimumTracksThatCouldBeRemoved)
            {
                return false; // if there are only two tracks then there is one that can't be removed
            }

            var potentialTrackCount = (from track in tracks where track.MediaCount == 0 select track).Count();
            var canRemoveEmptyTracks = potentialTrackCount >= MinimumTracksThatCouldBeRemoved;
            return canRemoveEmptyTracks;
        }

        /// <summary>
        /// This method returns true if there are tracks that can be removed (i.e. empty tracks), but will leave at
        ///  least one track left. This is essentially the check for whether the remove option on the root track should be enabled or not. 
        /// </summary>
        public bool CanRemoveEmptyTracksInGroup(ObjectId mixerId)
        {
            const int MinimumTracksThatCouldBeRemoved = 1;

            var tracks = TrackList(mixerId);

            // Examples: 1 track gives false; 2 tracks with one empty give true; an empty or
            // unloaded list gives false because no track is empty.
            if (tracks.Count == MinimumTracksThatCouldBeRemoved)
            {
                return false; // if there is only one track then it can't be removed
            }

            var potentialTrackCount = (from track in tracks where track.MediaCount == 0 select track).Count();
            var canRemoveEmptyTracks = potentialTrackCount > 0;
            return canRemoveEmptyTracks;
        }

        public TrackViewModel GetRootTrackOfTrack(TrackViewModel track)
        {
            // Returns null when no root track has the computed index, for example when a nested
            // index reaches past the highest root index.
            var lastIndex = GetIndexOfRootTrack(track);
            return GetTrackAtIndex(_rootMediaListHost.MixerId, lastIndex);
        }

        public int GetIndexOfTrack(TrackViewModel trackVm)
        {
            // Position within the stored list, or -1 if the track is absent; this can differ from
            // TrackIndex.
            var trackCollection = TrackList(trackVm.ParentMixerId);
            return trackCollection.IndexOf(trackVm);

        }   

        /// <summary>
        /// Recursion ends at the root mixer. A nested track's root index is its group's track's
        /// root index plus its own index. Example: a group on root track 3, with the track at index
        /// 1 inside it, gives 4.
        /// </summary>
        private int GetIndexOfRootTrack(TrackViewModel track)
        {
            if (track.ParentMixerId == _rootMediaListHost.MixerId)
                return track.TrackIndex;

            // The parent host must be a MediaViewModelBase whose track is in a loaded list;
            // otherwise the recursion dereferences null.
            var parentMediaList = _mediaProvider.MediaListHostWithMixerId(track.ParentMixerId) as MediaViewModelBase;

            return GetIndexOfRootTrack(GetTrack(parentMediaList.ParentMixerId, parentMediaList.TrackId))
                + track.TrackIndex;
        }

        public TrackViewModel GetTrackAtIndex(ObjectId mixerId, int trackIndex)
        {
            // Throws if the mixer has no list; returns null when no track has that index.
            var result = TracksDictionary[mixerId].FirstOrDefault(track => track.TrackIndex == trackIndex);
            if (result == null)
                return null;
            return result;
        }

        public TrackViewModel GetTrack(ObjectId trackId)
        {
            // Searches the lists in dictionary order and returns the first match, or null.
            foreach (var pair in TracksDictionary)
            {
                var tempTracks = pair.Value;
                var tempResult = tempTracks.FirstOrDefault(track => track.TrackId == trackId);
                if (tempResult != null)
                {
                    return tempResult;
                }
            }
            return null;
        }

        private TrackViewModel GetTrack(ObjectId mixerId, ObjectId trackId)
        {
            // Looks only in the named mixer's list; returns null when that list or the track is
            // absent.
            if (!TracksDictionary.ContainsKey(mixerId))            
                return null;

            return TracksDictionary[mixerId].FirstOrDefault(x => x.TrackId == trackId);
        }

        public TrackViewModel SafeGetTrack(ObjectId mixerId, ObjectId trackId)
        {
            // Falls back to a search across all mixers when the track is not under the given
            // mixer.
            var result = GetTrack(mixerId, trackId);
            if (result != null) return result;

            return GetTrack(trackId);
        }

        public void AddTrack(ObjectId mixerId, TrackViewModel trackVM, int trackIndex, double trackHeight)
        {
            // During a drag, every added track, root or nested, is recorded as temporary.
            if (IsMediaDragging)
                TemporaryTracks.Add(trackVM);

            // Root tracks get a stored height before insertion, so the notifications below can
            // read it; Dictionary.Add throws if the id already has one.
            if (mixerId == _rootMediaListHost.MixerId)
                RootTrackHeights.Add(trackVM.TrackId, trackHeight);

            // For an unloaded mixer list the track is not inserted, though any height or temporary
            // entry recorded above remains.
            if (!TracksDictionary.ContainsKey(mixerId))
                return;
            // Insertion is followed by refreshing root ids and the temp top track, so both match
            // the new order.
            insertTrackInDictionary(mixerId, trackVM, trackIndex);
            UpdateAllRootTrackIds();
            UpdateCollapsedTrack();
        }

        public void RemoveTrack(TrackViewModel track)
        {
            var mixerId = track.ParentMixerId;

            // Throws KeyNotFoundException if the parent mixer has no list.
            TracksDictionary[mixerId].Remove(track);

            if (mixerId == _rootMediaListHost.MixerId)
                RootTrackHeights.Remove(track.TrackId);

            if (TemporaryTracks.Contains(track))
                TemporaryTracks.Remove(track);

            UpdateAllRootTrackIds();
            UpdateCollapsedTrack();
        }

        public void ReindexTrack(TrackViewModel track, int newTrackIndex)
        {
            // The list position changes only when the index differs. Placement uses newTrackIndex,
            // and this method does not assign the track's TrackIndex. Root ids and the top track
            // are refreshed either way.
            if (track.TrackIndex != newTrackIndex)
            {
                var mixerId = track.ParentMixerId;
                TracksDictionary[mixerId].Remove(track);
                insertTrackInDictionary(mixerId, track, newTrackIndex);
            }

            UpdateAllRootTrackIds();
            UpdateCollapsedTrack();
        }

        /// <summary>
        /// This method updates the root track for all visible media. It does not update hidden media within a group.
        /// That information will be updated lazily as groups within groups are expanded in later steps.
        /// </summary>
        private void UpdateAllRootTrackIds()
        {
            // Returns without change when the provider has no host for the root mixer. Root tracks
            // here come from the provider's host, not from TracksDictionary.
            var mediaListHost = _mediaProvider.MediaListHostWithMixerId(_rootMediaListHost.MixerId);
            if (mediaListHost == null)
                return;

            foreach (var track in mediaListHost.Tracks)
            {
                track.ChangeRootTrack(GetRootTrackOfTrack(track));
            }

            foreach (var media in mediaListHost.MediaList)
            {
                // Passes false because the root host is notified once after the loop.
                UpdateRootTrackId(media, false);
            }

            _rootMediaListHost.RaiseTrackInfoDictionaryChanged();
        }

        public void UpdateRootTrackId(MediaViewModelBase mediaToUpdate, bool updateRootHeightDictionary)
        {
            // Media whose track is not in its parent mixer's list loses its root track, and its
            // group contents are not walked.
            var track = GetTrack(mediaToUpdate.ParentMixerId, mediaToUpdate.TrackId);
            if (track != null)
            {
                mediaToUpdate.ChangeRootTrack(GetRootTrackOfTrack(track));
            }
            else
            {
                mediaToUpdate.ChangeRootTrack(null);
                return;
            }

            // A group passes the update down to each contained track and each media on it,
            // recursing through nested groups.
            if (mediaToUpdate is GroupViewModel)
            {
                var group = mediaToUpdate as GroupViewModel;
                foreach (var containedTrack in group.Tracks)
                {
                    containedTrack.ChangeRootTrack(GetRootTrackOfTrack(containedTrack));
                    foreach (var media in containedTrack.MediaList)
                    {
                        UpdateRootTrackId(media, false);
                    }
                }

                group.RaiseTrackInfoDictionaryChanged();
            }

            // Only top-level media called with updateRootHeightDictionary true notifies the root
            // host; recursive calls pass false.
            if (mediaToUpdate.ParentMixerId == _rootMediaListHost.MixerId)
            {
                if (updateRootHeightDictionary)
                {
                    _rootMediaListHost.RaiseTrackInfoDictionaryChanged();
                }
            }
        }

        public void UpdateCollapsedTrack()
        {
            // The top track is the one with the highest TrackIndex; here it counts as collapsed
            // when it has media.
            var rootTracks = TracksDictionary[_rootMediaListHost.MixerId];
            if (rootTracks.Count < 1)
            {
                return;
            }

            var descendingTracks = rootTracks.OrderByDescending(track => track.TrackIndex);
            var topTrack = descendingTracks.FirstOrDefault();

            var collapsed = topTrack.MediaCount > 0;

            // Track is collapsed
            if (!collapsed)
            {
                if (!topTrack.IsTempTopTrack)
                {
                    // An empty top track becomes the temp top track; during a drag, the
                    // TemporaryTracks binding is refreshed as well.
                    topTrack.IsTempTopTrack = true;

                    if (IsMediaDragging)
                        OnPropertyChanged("TemporaryTracks");

                    RaiseHeightChanged(topTrack.TrackId);
                }
            }
            //Track is not collapsed
            else
            {
                if (topTrack.IsTempTopTrack)
                {
                    // A top track that has gained media stops being temp. During a drag it joins
                    // TemporaryTracks, which keeps tracks nested on it at DefaultTrackHeight until
                    // the drag ends.
                    topTrack.IsTempTopTrack = false;
                    if (IsMediaDragging)
                    {
                        TemporaryTracks.Add(topTrack);
                        OnPropertyChanged("TemporaryTracks");
                    }
                        RaiseHeightChanged(topTrack.TrackId);
                }
            }

            // Only the top track may stay a temp track; any other temp tracks at the top
            // are turned back into regular tracks.
            foreach (var track in descendingTracks)
            {
                // descendingTracks is re-evaluated from the current list. The walk stops at the
                // first non-temp track, so when the top track has media nothing below it is
                // checked. Example: indices 0 to 3, with 3 empty and 2 still temp, leave 3 temp
                // and turn 2 back.
                if (!track.IsTempTopTrack)
                {
                    break;
                }

                if (track != topTrack)
                {
                    track.IsTempTopTrack = false;
                    if (IsMediaDragging)
                    {
                        TemporaryTracks.Add(track);
                        OnPropertyChanged("TemporaryTracks");
                    }
                    RaiseHeightChanged(track.TrackId);
                }
            }
        }

        private void insertTrackInDictionary(ObjectId mixerId, TrackViewModel trackViewModel, int trackIndex)
        {
            var mediaList = TracksDictionary[mixerId];

            // Linear scan for the first track whose TrackIndex is at least trackIndex; the new
            // track goes before it. Example: with indices 0, 1 and 3, trackIndex 2 inserts at
            // position 2, trackIndex 1 goes before the existing 1, and a larger index appends.
            var maxIndex = 0;
            for (; maxIndex < mediaList.Count; maxIndex++)
            {
                if (mediaList[maxIndex].TrackIndex >= trackIndex) break;
            }

            mediaList.Insert(maxIndex, trackViewModel);
        }

        // This method is needed to prevent memory leaks.
        // All references to the prior mixerId must be updated.
        public void ChangeMixerIdOfMediaListHost(ObjectId oldMixerId, ObjectId newMixerId)
        {
            // Only change the id if the mediaList has already been added to the TracksDictionary
            if (TracksDictionary.ContainsKey(oldMixerId))
            {
                var mediaList = TracksDictionary[oldMixerId];
                // Add throws if newMixerId already has a list, which includes the case where it
                // equals oldMixerId.
                TracksDictionary.Add(newMixerId, mediaList);
                TracksDictionary.Remove(oldMixerId);
            }
        }

        /// <summary>
        /// Removes tracks for group that is being removed.
        /// </summary>
        public void MediaRemoved(MediaViewModelBase media)
        {
            if (media is IMediaListHost)
            {
                var groupOrMixer = (IMediaListHost)media;
                // Only the removed host's own list is dropped; a key with no list is ignored.
                TracksDictionary.Remove(groupOrMixer.MixerId);
            }
        }

        /// <summary>
        /// This method is used mostly for groups when a track is added to it from Gallery.
        /// The Group is not within scope so tracks need to be added nested within group and nested within other groups.
        /// TracksDictionary methods do not properly handle this.
        ///
        /// The concern is if a track is added from Gallery is withing a group that is within scope.
        /// </summary>
        public bool IsTrackNestedWithinMixer(ObjectId trackId, ObjectId mixerId)
        {
            // Depth-first over groups. Returns true if the track is directly in mixerId's list, or
            // in any group found in that mixer's media. A group whose list is not in
            // TracksDictionary ends its branch with false.
            if (TracksDictionary.ContainsKey(mixerId))
            {

                // Check if track is within the group that is in scope
                if (TracksDictionary[mixerId].Any(trackViewModel => trackViewModel.TrackId == trackId))
                {
                    return true;
                }

                // Check if track is withing groups nested within the group that is in scope
                var groupViewModels = _mediaProvider.MediaList(mixerId).OfType<GroupViewModel>();
                if (!groupViewModels.Any())
                {
                    return false;
                }
                return groupViewModels.Any(groupViewModel => IsTrackNestedWithinMixer(trackId, groupViewModel.MixerId));

            }
            return false;
        }

        public ObjectId MixerIdOfTrack(ObjectId trackId)
        {
            // Returns the first mixer whose list holds the track; 0 means it is in none, which the
            // drag-end code checks for.
            foreach (var pair in TracksDictionary)
            {
                if (pair.Value.Any(track => track.TrackId == trackId))
                {
                    return pair.Key;
                }
            }
            return 0;
        }

        public IEnumerable<MediaViewModelBase> MediaAtFrameOrderedByTrackIndexRelativeToRoot(Int64 frame)
        {
            // Root tracks are walked from index 0 upward; when no root list exists the result is
            // null, not an empty sequence.
            if (TracksDictionary.ContainsKey(_rootMediaListHost.MixerId))
                return MediaAtFrameOrderedByTrackIndexRelativeToRoot(
                    TracksDictionary[_rootMediaListHost.MixerId].OrderBy(x => x.TrackIndex), frame);

            return null;
        }

        private IEnumerable<MediaViewModelBase> MediaAtFrameOrderedByTrackIndexRelativeToRoot(
            IEnumerable<TrackViewModel> trackList, Int64 frame)
        {
            var returnList = new List<MediaViewModelBase>();
            foreach (var track in trackList)
            {
                // The global frame is converted into the time of each track's parent mixer before
                // the lookup, and at most one media is collected per track.
                var trackTime = _mediaProvider.GlobalTimeToMixerTime(frame, track.ParentMixerId);
                var medium = _mediaProvider.MediaAtFrame(track.TrackId, trackTime, true);

                if (medium != null)
                {
                    returnList.Add(medium);
                    // A group's contents come right after the group, following root track order.
                    // A group whose track list is not loaded adds no contents.
                    if (medium is GroupViewModel)
                    {
                        var gvm = medium as GroupViewModel;
                        if (gvm.MixerId != 0)
                        {
                            returnList.AddRange(
                                MediaAtFrameOrderedByTrackIndexRelativeToRoot(
                                    TrackList(gvm.MixerId).OrderBy(x => x.TrackIndex),
                                    frame));
                        }
                    }
                }
            }
            return returnList;
        }
    }

    /// <summary>
    /// Holds a start time and a duration as 64-bit integers, with no logic of its own.
    /// </summary>
    public class TrimmingConstants
    {
        public Int64 StartTime { get; set; }
        public Int64 Duration { get; set; }
    }
}
