/*
 * Keeps an observable list of marker view models that mirrors the markers held by an ITimeline,
 * for timeline markers and markers on media. Edit requests such as add, remove, drag, rename and
 * select are forwarded to the timeline, and the list changes only in the handlers that react to
 * the timeline's events. A media marker's global time is its media's global start plus its
 * parametric time. After structural changes the handlers recompute which markers are blocked and
 * raise change notifications for the rightmost marker. Pixel offsets are converted to frames and
 * snapped to nearby markers within a fixed pixel radius. Dispose detaches every handler attached
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// MarkerManager stores a list of all the MarkerViewModels in a project and sets the list in the ViewModelProvider
    /// </summary>
    public class MarkerManager : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Taken only in SelectedMarkers, while the selected markers are copied out.
        /// </summary>
        private readonly object _dataLock = new object();
        private readonly ITimeline _timeline;
        private readonly ITimelineCommandProvider _timelineCommandProvider;
        private readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        private readonly IEditingStateSignaller _editingStateSignaller;
        private readonly MediaProvider _mediaProvider;

        private ObservableCollection<MarkerViewModel> _timelineMarkers;

        /// <summary>
        /// Snap radius in pixels, turned into frames by dividing by PixelsPerFrame and rounding
        /// with Convert.ToInt64 (to the nearest, ties to even). At 2 pixels per frame the radius is
        /// 5 frames; at 4 pixels per frame 2.5 rounds to 2.
        /// </summary>
        private const double SnapPixelDistance = 10;
        private bool _shouldShowGhostTimelineMarker;
        private bool _shouldShowGhostMediaMarker;
        /// <summary>
        /// Ghost position in frames on the global timeline, set only after snapping.
        /// </summary>
        private long _ghostMarkerGlobalTime;

        /// <summary>
        /// Starts with an empty list and fills it only as the timeline raises marker events; the
        /// eleven subscriptions here are removed one for one in Dispose(bool).
        /// </summary>
        public MarkerManager(ITimeline timeline, ITimelineCommandProvider timelineCommandProvider, IPixelsPerFrameProvider pixelsPerFrameProvider, IEditingStateSignaller editingStateSignaller, MediaProvider mediaProvider)
        {
            _timeline = timeline;
            _timelineCommandProvider = timelineCommandProvider;
            _pixelsPerFrameProvider = pixelsPerFrameProvider;
            _editingStateSignaller = editingStateSignaller;
            _mediaProvider = mediaProvider;

            TimelineMarkers = new ObservableCollection<MarkerViewModel>();

            // Event handling
            _timeline.MarkerAddedToTimeline += new EventHandler<ParameterAddedToTimelineEventArgs>(TimelineMarkerAddedToTimeline);
            _timeline.MarkerRemovedFromTimeline += new EventHandler<ParameterRemovedFromTimelineEventArgs>(TimelineMarkerRemovedFromTimeline);
            _timeline.MarkerChangedOnTimeline += new EventHandler<ParameterChangedOnTimelineEventArgs>(TimelineMarkerChangedOnTimeline);
            _timeline.MarkerMovedOnTimeline += new EventHandler<ParameterMovedEventArgs>(TimelineMarkerMovedOnTimeline);
            _timeline.MarkerAddedToMedia += new EventHandler<ParameterAddedToMediaEventArgs>(TimelineMarkerAddedToMedia);
            _timeline.MarkerChangedOnMedia += new EventHandler<ParameterChangedOnMediaEventArgs>(TimelineMarkerChangedOnMedia);
            _timeline.MarkerRemovedFromMedia += new EventHandler<ParameterRemovedFromMediaEventArgs>(TimelineMarkerRemovedFromMedia);
            _timeline.MarkerMovedOnMedia += new EventHandler<ParameterMovedOnMediaEventArgs>(TimelineMarkerMovedOnMedia);
            _timeline.MarkerSelectionChanged += new EventHandler<ParameterSelectionChangedEventArgs>(TimelineMarkerSelectionChanged);
            _timeline.MediaMarkerSelectionChanged += new EventHandler<MediaParameterSelectionChangedEventArgs>(MediaMarkerSelectionChanged);
            _pixelsPerFrameProvider.PixelsPerFrameChanged += new EventHandler(PixelsPerFrameProviderPixelsPerFrameChanged);
        }

        /// <summary>
        /// Detaches handlers, then suppresses the finalizer, since the work is already done.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~MarkerManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Removes the same handlers that the constructor added; it does so whether it is called
        /// from Dispose or from the finalizer, as the flag is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _timeline.MarkerAddedToTimeline -= TimelineMarkerAddedToTimeline;
            _timeline.MarkerRemovedFromTimeline -= TimelineMarkerRemovedFromTimeline;
            _timeline.MarkerChangedOnTimeline -= TimelineMarkerChangedOnTimeline;
            _timeline.MarkerMovedOnTimeline -= TimelineMarkerMovedOnTimeline;
            _timeline.MarkerAddedToMedia -= TimelineMarkerAddedToMedia;
            _timeline.MarkerChangedOnMedia -= TimelineMarkerChangedOnMedia;
            _timeline.MarkerRemovedFromMedia -= TimelineMarkerRemovedFromMedia;
            _timeline.MarkerMovedOnMedia -= TimelineMarkerMovedOnMedia;
            _timeline.MarkerSelectionChanged -= TimelineMarkerSelectionChanged;
            _timeline.MediaMarkerSelectionChanged -= MediaMarkerSelectionChanged;
            _pixelsPerFrameProvider.PixelsPerFrameChanged -= PixelsPerFrameProviderPixelsPerFrameChanged;
        }

        /// <summary>
        /// Clears only the local list; the timeline's markers stay, and no rightmost or blocking
        /// update is raised.
        /// </summary>
        public void ResetAll()
        {
            TimelineMarkers.Clear();
        }

        /// <summary>
        /// Asks the timeline for an 80 by 50 thumbnail of the marker; the result is not handled
        /// here.
        /// </summary>
        private void LoadMarkerThumbnail(ObjectId markerId)
        {
            const int thumbWidth = 80;
            const int thumbHeight = 50;
            _timeline.LoadThumbnailForMarker(markerId, thumbWidth, thumbHeight);
        }

        /// <summary>
        /// Builds a new collection on each call, so adding to or removing from it does not touch
        /// TimelineMarkers, though the items are the same objects. Timeline markers carry MediaId
        /// -1, so that id returns them.
        /// </summary>
        public ObservableCollection<MarkerViewModel> GetMarkersForMediaId(ObjectId mediaId)
        {
            var markers = new ObservableCollection<MarkerViewModel>();
            foreach (var marker in TimelineMarkers)
            {
                if (marker.MediaId == mediaId) markers.Add(marker);
            }
            return markers;
        }

        /// <summary>
        /// Sets IsBlocked on every marker so that, at each global time, only one marker is
        /// unblocked. A timeline marker outranks media markers; among media markers the topmost
        /// visible one wins. Walks the list in order, keeping the winner per time in the
        /// dictionary. Example: media marker A at 100 is first, topmost, so A is unblocked;
        /// timeline marker B at 100 then marks A blocked and takes the slot unblocked.
        /// </summary>
        public void UpdateBlockedMarkers()
        {
            //Dictionary with (marker.GlobalTime, topmostMarker) pairs
            var topMostMediaMarkerAtTime = new Dictionary<long, MarkerViewModel>();
            IMediaListHost rootMediaList = _mediaProvider.RootMediaListHost;
            // Without a root media list nothing is updated, not even IsOnHiddenMedia.
            if (rootMediaList == null) return;
            MediaViewModelBase mediaVM;
            foreach (var marker in TimelineMarkers)
            {
                mediaVM = GetMediaFromid(marker.MediaId);
                if (mediaVM != null)
                {
                    // Markers whose media is not found, such as timeline markers, keep their
                    // previous IsOnHiddenMedia value.
                    marker.IsOnHiddenMedia = mediaVM.IsHidden;
                }
                // First update timeline parameters.
                if(marker.MediaId < 0)
                {
                    //make sure timeline parameters are updated to follow the topmostmarker algorithm
                    if (topMostMediaMarkerAtTime.ContainsKey(marker.GlobalTime) && topMostMediaMarkerAtTime[marker.GlobalTime] != null)
                        topMostMediaMarkerAtTime[marker.GlobalTime].IsBlocked = true;
                    // The timeline marker claims this time; if two timeline markers share a time,
                    // the one later in the list wins and the earlier is marked blocked.
                    topMostMediaMarkerAtTime[marker.GlobalTime] = marker;
                }

                // For a timeline marker the slot was just set to itself, so it ends up unblocked.
                if (topMostMediaMarkerAtTime.ContainsKey(marker.GlobalTime))
                    marker.IsBlocked = topMostMediaMarkerAtTime[marker.GlobalTime] != marker;
                else
                {
                    // First visit to this time: search from the root mixer. A null result is
                    // stored as well, so this marker and every later media marker at this time end
                    // up blocked.
                    topMostMediaMarkerAtTime[marker.GlobalTime] = FindTopMostMediaMarkerAtTime(marker.GlobalTime, rootMediaList.MixerId);
                    marker.IsBlocked = topMostMediaMarkerAtTime[marker.GlobalTime] != marker;
                }
            }

        }

        /// <summary>
        /// Searches the mixer's unhidden media from the highest TrackIndex down and returns the
        /// first marker at the exact time. A group's own markers are checked before it recurses
        /// into its inner mixer, so the search is depth-first. Returns null when no visible media
        /// has a marker there.
        /// </summary>
        public MarkerViewModel FindTopMostMediaMarkerAtTime(long time, ObjectId mixerId)
        {
            foreach (var mediaVmb in from media in _mediaProvider.MediaList(mixerId)
                                     where !media.IsHidden
                                     orderby media.TrackIndex descending
                                     select media)
            {
                // The order is descending, so once -1 is reached every remaining media has an
                // index of -1 or lower and all of them are skipped.
                if (mediaVmb.TrackIndex == -1) break;
                var marker = GetMarkerAtTime(time, mediaVmb.MediaId);
                if (marker != null) return marker;
                var groupVM = mediaVmb as GroupViewModel;
                if (groupVM != null)
                {
                    marker = FindTopMostMediaMarkerAtTime(time, groupVM.MixerId);
                    if (marker != null) return marker;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search needing an exact frame match; if several match, the first in list order is
        /// returned. Passing -1 as the media id finds timeline markers.
        /// </summary>
        public MarkerViewModel GetMarkerAtTime(long time, ObjectId mediaId)
        {
            return TimelineMarkers.FirstOrDefault(x => x.MediaId == mediaId && x.GlobalTime == time);
        }

        /// <summary>
        /// Makes the hosting media raise its markers change so its own view refreshes; does nothing
        /// when the id matches no media, as for timeline markers.
        /// </summary>
        private void UpdateMediaHostingMarker(MarkerViewModel markervm)
        {
            MediaViewModelBase uityMediaViewModel = _mediaProvider.MediaFromId(markervm.MediaId);
            if (uityMediaViewModel != null) uityMediaViewModel.RaiseMarkersPropertyChanged();
        }

        /// <summary>
        /// Replacing the collection raises a change for the whole property, so bindings move to the
        /// new instance.
        /// </summary>
        public ObservableCollection<MarkerViewModel> TimelineMarkers
        {
            get { return _timelineMarkers; }
            set
            {
                _timelineMarkers = value;
                OnPropertyChanged("TimelineMarkers");
            }
        }

        /// <summary>
        /// ShouldShowGhostMarker depends on this flag, so its change is raised too.
        /// </summary>
        public bool ShouldShowGhostTimelineMarker
        {
            get { return _shouldShowGhostTimelineMarker; }
            set
            {
                _shouldShowGhostTimelineMarker = value;
                OnPropertyChanged("ShouldShowGhostTimelineMarker");
                OnPropertyChanged("ShouldShowGhostMarker");
            }
        }

        /// <summary>
        /// ShouldShowGhostMarker depends on this flag, so its change is raised too.
        /// </summary>
        public bool ShouldShowGhostMediaMarker
        {
            get { return _shouldShowGhostMediaMarker; }
            set
            {
                _shouldShowGhostMediaMarker = value;
                OnPropertyChanged("ShouldShowGhostMediaMarker");
                OnPropertyChanged("ShouldShowGhostMarker");
            }
        }

        /// <summary>
        /// Computed only; the two flag setters raise its change.
        /// </summary>
        public bool ShouldShowGhostMarker
        {
            get { return ShouldShowGhostTimelineMarker || ShouldShowGhostMediaMarker; }
        }

        /// <summary>
        /// Set only by the two SetGhost methods; each set raises the time, the pixel offset and the
        /// event, even when the value is unchanged.
        /// </summary>
        public long GhostMarkerGlobalTime
        {
            get { return _ghostMarkerGlobalTime; }
            private set
            {
                _ghostMarkerGlobalTime = value;
                OnPropertyChanged("GhostMarkerGlobalTime");
                OnPropertyChanged("GhostMarkerGlobalHorizontalPixelOffset");
                OnGhostMarkerGlobalTimeChanged(new EventArgs());
            }
        }

        public event EventHandler GhostMarkerGlobalTimeChanged;

        /// <summary>
        /// Copying the delegate first means a handler removed between the null check and the call
        /// cannot lead to a call on null.
        /// </summary>
        protected virtual void OnGhostMarkerGlobalTimeChanged(EventArgs e)
        {
            EventHandler handler = GhostMarkerGlobalTimeChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Frames times pixels per frame; frame 120 at 2.5 pixels per frame gives 300. It is raised
        /// again when the zoom changes.
        /// </summary>
        public double GhostMarkerGlobalHorizontalPixelOffset
        {
            get { return GhostMarkerGlobalTime * _pixelsPerFrameProvider.PixelsPerFrame; }
        }

        /// <summary>
        /// 0 when there are no markers.
        /// </summary>
        public double RightmostMarkerPixelOffset
        {
            get
            {
                return RightmostMarker != null 
                    ? RightmostMarker.GlobalTime * _pixelsPerFrameProvider.PixelsPerFrame 
                    : 0;
            }
        }

        /// <summary>
        /// Sorts the whole list on each read. OrderBy keeps ties in list order, so among markers
        /// with equal times the last one in the list is returned; null when empty.
        /// </summary>
        public MarkerViewModel RightmostMarker
        {
            get
            {
                return TimelineMarkers.OrderBy(marker => marker.GlobalTime).LastOrDefault();
            }
        }

        /// <summary>
        /// RightmostMarker is computed, not stored, so bindings learn of changes only through these
        /// calls.
        /// </summary>
        private void UpdateRightmostMarker()
        {
            OnPropertyChanged("RightmostMarker");
            OnPropertyChanged("RightmostMarkerPixelOffset");
        }

        public MediaViewModelBase GetMediaFromid(ObjectId mediaId)
        {
            return _mediaProvider.MediaFromId(mediaId);
        }

        /// <summary>
        /// Only forwards; IsSelected is set by the selection handlers further down, not here.
        /// </summary>
        public void SelectMarker(ObjectId markerId, bool selected, bool multiple)
        {
            _timeline.SelectMarker(markerId, selected, multiple);
        }

        public void SelectMarker(ObjectId mediaId, ObjectId markerId, bool selected, bool multiple)
        {
            _timeline.SelectMarker(mediaId, markerId, selected, multiple);
        }

        public void ClearMarkerSelection()
        {
            _timeline.ClearMarkerSelection();
        }

        /// <summary>
        /// Returns a copy, taken under the lock, so callers may change the list freely.
        /// </summary>
        public List<MarkerViewModel> SelectedMarkers()
        {
            var selectedMarkers = new List<MarkerViewModel>();
            lock (_dataLock)
            {
                selectedMarkers.AddRange(TimelineMarkers.Where(marker => marker.IsSelected));
            }
            return selectedMarkers;
        }

        /// <summary>
        /// Keeps markers whose media id matches no media, which covers timeline markers, plus
        /// markers on media that is not hidden. The snapping search uses this list.
        /// </summary>
        public List<MarkerViewModel> MarkersOnUnhiddenMediaAndTimeline()
        {
            var markers = new List<MarkerViewModel>();
            markers.AddRange(TimelineMarkers.Where(marker => GetMediaFromid(marker.MediaId) == null || !GetMediaFromid(marker.MediaId).IsHidden));
            return markers;
        }

        /// <summary>
        /// Drag calls only forward to the timeline; marker times change when it raises a moved
        /// event.
        /// </summary>
        public void StartMarkerDragOnTimeline(ObjectId markerId)
        {
            _timeline.StartMarkerDragOnTimeline(markerId);
        }

        public void MarkerDragOnTimeline(ObjectId markerId, long newTime)
        {
            _timeline.MarkerDragOnTimeline(markerId, newTime);
        }

        public void EndMarkerDragOnTimeline(ObjectId markerId)
        {
            _timeline.EndMarkerDragOnTimeline(markerId);
        }

        public void StartMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId)
        {
            _timeline.StartMarkerDragOnMedia(mediaId, markerId);
        }

        public void MarkerDragOnMedia(ObjectId mediaId, ObjectId markerId, long newTime)
        {
            _timeline.MarkerDragOnMedia(mediaId, markerId, newTime);
        }

        public void EndMarkerDragOnMedia(ObjectId mediaId, ObjectId markerId)
        {
            _timeline.EndMarkerDragOnMedia(mediaId, markerId);
        }

        /// <summary>
        /// Runs only while marker editing is signalled, and then ends renaming on every marker, so
        /// a marker added next is the only one renaming.
        /// </summary>
        private void FinishMarkerRenaming()
        {
            if (!_editingStateSignaller.IsMarkerEditing) return;
            foreach (MarkerViewModel markerVM in TimelineMarkers)
            {
                if (markerVM.IsRenaming)
                {
                    markerVM.IsRenaming = false;
                }
            }
        }

        /// <summary>
        /// No view model is made here; it appears when the timeline raises MarkerAddedToTimeline.
        /// </summary>
        public void AddMarkerToTimeline(long time)
        {
            FinishMarkerRenaming();
            _timeline.AddMarkerToTimeline(time);
        }

        public void AddMarkerToMedia(long time, ObjectId mediaId)
        {
            FinishMarkerRenaming();
            _timeline.AddMarkerToMedia(mediaId, time);
        }

        /// <summary>
        /// Example at 2 pixels per frame: an offset of 205 gives 102.5, which rounds to 102; the
        /// range is 5 frames, so a candidate marker at 106 moves the new marker to 106. With no
        /// media excluded and timeline markers not included, times holding any timeline marker are
        /// not candidates.
        /// </summary>
        public void AddMarkerToTimelineWithSnapping(double globalPixelOffset)
        {
            long globalTime = Convert.ToInt64(globalPixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            SnapPositionToClosestMarker(ref globalTime, frameRangeToCheck, false, new List<ObjectId>());
            AddMarkerToTimeline(globalTime);
        }

        /// <summary>
        /// Snaps in global time, then converts back to a media-relative time. Example: media
        /// starting at 1000 with a relative offset of 40 frames gives 1040; if it snaps to 1043 and
        /// TransitionStartAdjust is 0, the marker is added at 43. Times where this media already
        /// has a marker are not snap targets.
        /// </summary>
        public void AddMarkerToMediaWithSnapping(double relativePixelOffset, MediaViewModelBase mediaVM)
        {
            long relativeTime = Convert.ToInt64(relativePixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            long offsetMediaGlobalStartTime = _mediaProvider.GlobalStartTimeOfMedia(mediaVM, false);

            long globalTime = offsetMediaGlobalStartTime + relativeTime;
            SnapPositionToClosestMarker(ref globalTime, frameRangeToCheck, true, new List<ObjectId> { mediaVM.MediaId });
            AddMarkerToMedia(globalTime - offsetMediaGlobalStartTime - mediaVM.TransitionStartAdjust, mediaVM.MediaId);
        }

        public void RemoveMarkerFromTimeline(ObjectId markerId)
        {
            _timeline.RemoveMarkerFromTimeline(markerId);
        }

        public void RemoveMarkerFromMedia(ObjectId mediaId, ObjectId markerId)
        {
            _timeline.RemoveMarkerFromMedia(mediaId, markerId);
        }

        public void RemoveAllMarkers()
        {
            _timeline.RemoveAllMarkers();
        }

        public void ChangeMarkerTextOnTimeline(ObjectId markerId, string newText)
        {
            _timeline.ChangeMarkerTextOnTimeline(markerId, newText);
        }

        public void ChangeMarkerTextOnMedia(ObjectId mediaId, ObjectId markerId, string newText)
        {
            _timeline.ChangeMarkerTextOnMedia(mediaId, markerId, newText);
        }

        public void StartMarkerEditOnTimeline(string control)
        {
            _timeline.StartTextInput(control);
        }

        public void EndMarkerEditOnTimeline(string control)
        {
            _timeline.EndTextInput(control);
        }

        /// <summary>
        /// Moves globalTime onto the nearest candidate marker time within plus or minus
        /// frameRangeToCheck, and leaves it unchanged otherwise. Markers are grouped by global
        /// time, and a time is a candidate only if every marker there passes the filter. With
        /// includeTimelineMarkers false and an empty list, a time is dropped if any timeline marker
        /// sits there. With it true and a media id listed, a time is dropped if that media has a
        /// marker there. Only the time of each group's first marker is used.
        /// </summary>
        public void SnapPositionToClosestMarker(ref long globalTime, long frameRangeToCheck, bool includeTimelineMarkers, List<ObjectId> mediaToExclude)
        {
            long globalTimeToCheck = globalTime;
            //Get topmost markers by timeStamp from TimelineMarkers
            List<MarkerViewModel> topMostMarkerAtTime = (from tempMarker in MarkersOnUnhiddenMediaAndTimeline()
                                             group tempMarker by tempMarker.GlobalTime into markerGroup
                                             where
                                                 markerGroup.All(
                                                     marker =>
                                                         (!includeTimelineMarkers && !marker.IsTimelineParameter) ||
                                                         (mediaToExclude.Count > 0 && !mediaToExclude.Contains(marker.MediaId)))
                                             select markerGroup.FirstOrDefault()).ToList();
            // The window is inclusive at both ends. Ties in distance keep group order, so with a
            // time of 100 and candidates at 97 and 103, whichever time appears first in the list
            // wins.
            var closestMarker = (from marker in topMostMarkerAtTime
                                 where
                                     marker.GlobalTime >= globalTimeToCheck - frameRangeToCheck &&
                                     marker.GlobalTime <= globalTimeToCheck + frameRangeToCheck
                                 orderby Math.Abs(globalTimeToCheck - marker.GlobalTime)
                                 select marker).FirstOrDefault();

            if (closestMarker != null)
                globalTime = closestMarker.GlobalTime;
        }

        /// <summary>
        /// Same conversion and snapping as AddMarkerToTimelineWithSnapping, but it only moves the
        /// ghost.
        /// </summary>
        public void SetGhostTimelineMarkerGlobalTime(double globalPixelOffset)
        {
            long globalTime = Convert.ToInt64(globalPixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            SnapPositionToClosestMarker(ref globalTime, frameRangeToCheck, false, new List<ObjectId>());
            GhostMarkerGlobalTime = globalTime;
        }

        /// <summary>
        /// Same snapping as AddMarkerToMediaWithSnapping, but the ghost keeps the global time, with
        /// no start offset or TransitionStartAdjust subtracted.
        /// </summary>
        public void SetGhostMediaMarkerGlobalTime(double relativePixelOffset, MediaViewModelBase mediaVM)
        {
            long relativeTime = Convert.ToInt64(relativePixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            long offsetMediaGlobalTime = _mediaProvider.GlobalStartTimeOfMedia(mediaVM, false) + relativeTime;
            SnapPositionToClosestMarker(ref offsetMediaGlobalTime, frameRangeToCheck, true, new List<ObjectId> { mediaVM.MediaId });
            GhostMarkerGlobalTime = offsetMediaGlobalTime;
        }

        /// <summary>
        /// Recomputes global times for this media and every media nested inside it, then asks the
        /// media to refresh its parameters over its span from GlobalStartTime to GlobalStartTime
        /// plus Duration.
        /// </summary>
        public void UpdateMarkersForMedia(MediaViewModelBase media)
        {
            UpdateMarkersForMediaRecursively(media);
            media.UpdateParametersInVisibleRange(media.GlobalStartTime, media.GlobalStartTime + media.Duration, media.ParentMixerId);
        }

        /// <summary>
        /// Reads the list held by the media's own MarkerManager and changes only markers whose
        /// MediaId matches, setting global time to parametric time plus the media's global start.
        /// For a group it then recurses into each child.
        /// </summary>
        private void UpdateMarkersForMediaRecursively(MediaViewModelBase media)
        {
            foreach (MarkerViewModel markerVM in media.MarkerManager.TimelineMarkers)
            {
                if (markerVM.MediaId == media.MediaId)
                    markerVM.GlobalTime = markerVM.ParametricTime + _mediaProvider.GlobalStartTimeOfMedia(media, false);
            }
            if (media is GroupViewModel)
            {
                var groupViewModel = (GroupViewModel)media;
                foreach (MediaViewModelBase mediaVM in groupViewModel.MediaList)
                {
                    UpdateMarkersForMediaRecursively(mediaVM);
                }
            }
        }

        /// <summary>
        /// Timeline markers use media id -1, and their global and parametric times are equal. The
        /// marker is added before the rightmost and blocking updates so that it is counted in both.
        /// </summary>
        void TimelineMarkerAddedToTimeline(object sender, ParameterAddedToTimelineEventArgs e)
        {
            var marker = new MarkerViewModel(this, _timelineCommandProvider, _pixelsPerFrameProvider, _editingStateSignaller)
            {
                MediaId = (ObjectId)(-1L),       // -1 means it's a timeline marker not media marker
                MarkerId = e.ParamId,
                GlobalTime = e.ParamTime,
                ParametricTime = e.ParamTime,
                Text = e.ParamText
            };
            TimelineMarkers.Add(marker);
            marker.StartRenaming();
            LoadMarkerThumbnail(e.ParamId);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// Renaming ends before removal; the rightmost and blocking updates run after removal so
        /// the marker no longer counts.
        /// </summary>
        void TimelineMarkerRemovedFromTimeline(object sender, ParameterRemovedFromTimelineEventArgs e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker.IsRenaming) marker.IsRenaming = false;
            TimelineMarkers.Remove(marker);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// Sets time and text and reloads the thumbnail; unlike the moved handler, it does not
        /// raise rightmost or blocking updates.
        /// </summary>
        void TimelineMarkerChangedOnTimeline(object sender, ParameterChangedOnTimelineEventArgs  e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker == null) return;
            marker.GlobalTime = marker.ParametricTime = e.ParamTime;
            marker.Text = e.ParamText;
            LoadMarkerThumbnail(e.ParamId);
        }

        void TimelineMarkerMovedOnTimeline(object sender, ParameterMovedEventArgs e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker == null) return;
            marker.GlobalTime = marker.ParametricTime =  e.ParamTime;
            LoadMarkerThumbnail(e.ParamId);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// Global time needs the media's start, so it is filled in after construction; media
        /// starting at 500 with a parametric time of 30 gives 530.
        /// </summary>
        void TimelineMarkerAddedToMedia(object sender, ParameterAddedToMediaEventArgs e)
        {
            var marker = new MarkerViewModel(this, _timelineCommandProvider, _pixelsPerFrameProvider, _editingStateSignaller)
            {
                MediaId = e.MediaId,
                MarkerId = e.ParamId,
                ParametricTime = e.ParamTime,
                GlobalTime = 0,       // set in the next statement
                Text = e.ParamText
            };
            marker.GlobalTime = _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + marker.ParametricTime;

            TimelineMarkers.Add(marker);
            // The hosting media is told after the add so its marker display includes the new one.
            UpdateMediaHostingMarker(marker);
            marker.StartRenaming();
            LoadMarkerThumbnail(e.ParamId);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// Global time is recomputed from the media named in the event, then text and thumbnail are
        /// updated.
        /// </summary>
        void TimelineMarkerChangedOnMedia(object sender, ParameterChangedOnMediaEventArgs e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker == null) return;
            marker.ParametricTime = e.ParamTime;
            marker.GlobalTime =  _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + marker.ParametricTime;
            marker.Text = e.ParamText;
            LoadMarkerThumbnail(e.ParamId);
        }

        /// <summary>
        /// The hosting media is told after removal, so its refresh no longer shows the marker.
        /// </summary>
        void TimelineMarkerRemovedFromMedia(object sender, ParameterRemovedFromMediaEventArgs e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker.IsRenaming) marker.IsRenaming = false;
            TimelineMarkers.Remove(marker);
            UpdateMediaHostingMarker(marker);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// After setting this marker's times, UpdateMarkersForMedia recomputes every marker on the
        /// same media and on media nested inside it, then refreshes that media's visible
        /// parameters.
        /// </summary>
        void TimelineMarkerMovedOnMedia(object sender, ParameterMovedOnMediaEventArgs e)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(e.ParamId);
            if (marker == null) return;
            marker.GlobalTime = _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + e.ParamTime;
            marker.ParametricTime = e.ParamTime;
            UpdateMarkersForMedia(GetMediaFromid(marker.MediaId));
            LoadMarkerThumbnail(e.ParamId);
            UpdateRightmostMarker();
            UpdateBlockedMarkers();
        }

        /// <summary>
        /// Looks the marker up by its id only.
        /// </summary>
        void TimelineMarkerSelectionChanged(object sender, ParameterSelectionChangedEventArgs args)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(args.ParamId);
            if (marker == null) return;
            marker.IsSelected = args.IsSelected;
        }

        /// <summary>
        /// The media id in the event is not used; the lookup is by marker id, as for timeline
        /// markers.
        /// </summary>
        void MediaMarkerSelectionChanged(object sender, MediaParameterSelectionChangedEventArgs args)
        {
            MarkerViewModel marker = TimelineMarkers.MarkerWithId(args.ParamId);
            if (marker == null) return;
            marker.IsSelected = args.IsSelected;
        }

        /// <summary>
        /// Only the ghost offset is raised here; RightmostMarkerPixelOffset is raised only through
        /// UpdateRightmostMarker.
        /// </summary>
        void PixelsPerFrameProviderPixelsPerFrameChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("GhostMarkerGlobalHorizontalPixelOffset");
        }
    }
}
