/*
 * Holds the state of one timeline item that the native side reports and the views bind to. Raw
 * times arrive through SetStartTimeAndDuration and are combined with transition adjustments, the
 * parent's trim and stretch to give the shown times. Any change to those times raises MediaMoved
 * when start or end moves and marks the cached visible range dirty. Selection, trim and clip-speed
 * requests go out through MediaManager, and lookups go through the injected providers. Audio level
 * keyframes are kept in time order and linked in sequence for drawing the envelope.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// One item on the timeline (clip, transition, group or stitched clip): its place in time and
    /// on the tracks, its pixel layout at the current zoom, and the editing calls it passes on.
    /// </summary>
    public abstract class MediaViewModelBase : ViewModelBase, IKeyframeHost, ISectionHeightProvider, IDisposable
    {
        #region Nested types

        /// <summary>
        /// Where the media sits relative to the visible part of the timeline.
        /// </summary>
        public enum ViewportState
        {
            /// <summary>
            /// The initial state, held by the field until something assigns a viewport position.
            /// </summary>
            None,
            Inside,
            Buffer,
            Outside
        }

        /// <summary>
        /// Carries the shown start and end before and after a change. It is raised only when at
        /// least one of them actually moved.
        /// </summary>
        public class MediaMovedEventArgs : EventArgs
        {
            public long OldStartTime { get; set; }
            public long OldEndTime { get; set; }
            public long NewStartTime { get; set; }
            public long NewEndTime { get; set; }
        }

        /// <summary>
        /// Hands out ids for objects that the view models create themselves (such as a group's
        /// mixer before the native side names it), counting down from -2 so they never meet the
        /// native ids or ReservedObjectId.NonObjectId.
        /// </summary>
        public static class IdGenerator
        {
            /// <summary>
            /// The counter starts at -1, so successive calls to Next return -2, -3, -4 and so on.
            /// Interlocked.Decrement reads and decrements in one atomic step, so concurrent callers
            /// get different ids. The counter is shared by the whole process and is not reset.
            /// </summary>
            private static long _last = -1;

            public static long Next()
            {
                return Interlocked.Decrement(ref _last);
            }
        }

        #endregion

        protected MediaViewModelBase(IPixelsPerFrameProvider pixelsPerFrameProvider,
                                     IProjectPropertiesProvider projectPropertiesProvider,
                                     IThumbnailProvider thumbnailProvider,
                                     IEditingStateSignaller editingStateSignaller,
                                     ITimelineCommandProvider timelineCommandProvider,
                                     IHotkeyProvider hotkeyProvider,
                                     IKeyframeModifier keyframeModifier,
                                     MediaDragger mediaDragger,
                                     MediaProvider mediaProvider,
                                     TrackProvider trackProvider,
                                     MarkerManager markerManager,
                                     SnaplineManager snaplineManager,
                                     QuizManager quizManager)
        {
            // The constructor stores the services but does not check them. Members such as
            // ParentTrack, ParentMedia and the visible range check for a null provider before
            // using it.
            PixelsPerFrameProvider = pixelsPerFrameProvider;
            ProjectPropertiesProvider = projectPropertiesProvider;
            EditingStateSignaller = editingStateSignaller;
            TimelineCommandProvider = timelineCommandProvider;
            HotkeyProvider = hotkeyProvider;
            KeyframeModifier = keyframeModifier;
            MediaDragger = mediaDragger;
            MediaProvider = mediaProvider;
            TrackProvider = trackProvider;
            MarkerManager = markerManager;
            SnaplineManager = snaplineManager;
            QuizManager = quizManager;
            // Kept in a protected field so derived classes can ask for thumbnail updates, as
            // MediaViewModel does when the media comes online.
            _thumbnailProvider = thumbnailProvider;
        }

        ~MediaViewModelBase()
        {
            // Runs only when Dispose was not called, since Dispose suppresses finalization. It
            // passes false, so overrides must not touch other managed objects on this path.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The base has nothing to free. Derived classes override this; disposing is true from
        /// Dispose and false from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }


        #region Identity

        public ObjectId MediaId
        {
            // MediaId is the key used with MediaManager, MarkerManager and QuizManager. Changing
            // it changes which markers and quizzes the filtered lists return and which media trim
            // requests act on.
            get { return _mediaId; }
            set { _mediaId = value; OnPropertyChanged("MediaId"); }
        }

        public ObjectId TrackId
        {
            get { return _trackId; }
            set
            {
                if (_trackId == value)
                {
                    return;
                }
                _trackId = value;
                OnPropertyChanged("TrackId");
                // Height is looked up by TrackId, so a new track announces Height and TotalHeight
                // too.
                RaiseHeightChanged();
            }
        }

        public ObjectId RootTrackId
        {
            get { return _rootTrackId; }
            set
            {
                if (_rootTrackId == value)
                {
                    return;
                }
                _rootTrackId = value;
                OnPropertyChanged("RootTrackId");
                // The root track also takes part in the height lookup, so it triggers the same
                // height notifications as TrackId.
                RaiseHeightChanged();
            }
        }

        public ObjectId ParentMixerId
        {
            get { return _parentMixerId; }
            set { _parentMixerId = value; OnPropertyChanged("ParentMixerId"); }
        }

        public MediaTypes MediaType
        {
            get { return _mediaType; }
            set
            {
                _mediaType = value;
                OnPropertyChanged("MediaType");
                // IsVisual and HasAudio are derived from MediaType and announced here. The other
                // derived flags, such as IsVideo and IsCamrec, are not raised by this setter.
                OnPropertyChanged("IsVisual");
                OnPropertyChanged("HasAudio");
            }
        }

        public virtual string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; OnPropertyChanged("DisplayName"); }
        }

        public MediaManager MediaManager { get; set; }

        /// <summary>
        /// The track this media is on, or null while the track is unknown.
        /// </summary>
        public TrackViewModel ParentTrack
        {
            // Looked up on each read rather than cached, so the result follows the current
            // TrackId.
            get { return TrackProvider == null ? null : TrackProvider.GetTrack(TrackId); }
        }

        /// <summary>
        /// The index of the media's track in its mixer; -1 when the track is unknown.
        /// </summary>
        public int TrackIndex
        {
            get
            {
                TrackViewModel track = ParentTrack;
                return track == null ? -1 : track.TrackIndex;
            }
        }

        /// <summary>
        /// The group or stitched clip that holds this media; null on the timeline itself.
        /// </summary>
        public MediaViewModelBase ParentMedia
        {
            // Resolves ParentMixerId to the host that owns that mixer. The 'as' cast gives null
            // when the host found is not a media view model.
            get { return MediaProvider == null ? null : MediaProvider.MediaListHostWithMixerId(ParentMixerId) as MediaViewModelBase; }
        }

        public void ChangeRootTrack(TrackViewModel trackVm)
        {
            // A null track resets the root track to NonObjectId, the same value the field starts
            // with.
            RootTrackId = trackVm == null ? ReservedObjectId.NonObjectId : trackVm.TrackId;
        }

        #endregion

        #region Time

        /// <summary>
        /// Start as the native side reports it, within the parent mixer, before transition and
        /// trim adjustments.
        /// </summary>
        public long StartTimeNoAdjust { get; private set; }

        /// <summary>
        /// Duration as the native side reports it, before the transition adjustment.
        /// </summary>
        public long DurationNoAdjust { get; private set; }

        public long TransitionStartAdjust
        {
            get { return _transitionStartAdjust; }
            set
            {
                if (_transitionStartAdjust == value)
                {
                    return;
                }
                // The shown start and end are captured before the change so TimesChanged can
                // compare them and report the move. Without this, MediaMoved could not carry the
                // old times.
                long oldStart = StartTime;
                long oldEnd = EndTime;
                // The adjustment is subtracted from the raw start. For example, a raw start of 100
                // with an adjustment of 10 gives a StartTimeNoOffset of 90.
                _transitionStartAdjust = value;
                TimesChanged(oldStart, oldEnd);
            }
        }

        public long TransitionDurationAdjust
        {
            get { return _transitionDurationAdjust; }
            set
            {
                if (_transitionDurationAdjust == value)
                {
                    return;
                }
                long oldStart = StartTime;
                long oldEnd = EndTime;
                // The adjustment is added to the raw duration, so it moves EndTime but not
                // StartTime.
                _transitionDurationAdjust = value;
                TimesChanged(oldStart, oldEnd);
            }
        }

        /// <summary>
        /// The start trim of the group or stitched clip that holds this media.
        /// </summary>
        public long StartTrimOffset
        {
            get { return _startTrimOffset; }
            set
            {
                if (_startTrimOffset == value)
                {
                    return;
                }
                long oldStart = StartTime;
                long oldEnd = EndTime;
                // The trim offset is subtracted after the transition adjustment. A larger trim
                // pulls the shown start earlier by the same amount and leaves Duration unchanged.
                _startTrimOffset = value;
                TimesChanged(oldStart, oldEnd);
            }
        }

        /// <summary>
        /// Start with the transition adjustment, before the parent's trim.
        /// </summary>
        public long StartTimeNoOffset
        {
            get { return StartTimeNoAdjust - TransitionStartAdjust; }
        }

        /// <summary>
        /// Start within the parent mixer as shown: adjusted for transitions and the parent's trim.
        /// </summary>
        public long StartTime
        {
            // For example, a raw start of 300, TransitionStartAdjust 20 and StartTrimOffset 50
            // give 300 - 20 - 50 = 230. With DurationNoAdjust 100 and TransitionDurationAdjust 20,
            // Duration is 120 and EndTime is 350.
            get { return StartTimeNoOffset - StartTrimOffset; }
        }

        public long Duration
        {
            get { return DurationNoAdjust + TransitionDurationAdjust; }
        }

        public long EndTime
        {
            get { return StartTime + Duration; }
        }

        /// <summary>
        /// Start within the parent, in the parent's time: scaled by the stretch of a stitched parent.
        /// </summary>
        public long ParentedStartTime
        {
            // The cast truncates toward zero: StartTime 101 with ParentStretch 0.5 gives 50.
            // TimesChanged does not announce this property; ParentStretchChange does.
            get { return (long)(StartTime * ParentStretch); }
        }

        public long GlobalStartTime
        {
            // Without a media provider this falls back to the start within the parent, not a
            // global time.
            get { return MediaProvider == null ? StartTime : MediaProvider.GlobalStartTimeOfMedia(this); }
        }

        public double Stretch
        {
            get { return _stretch; }
            set
            {
                // Exact double comparison, so only a bit-identical value counts as unchanged.
                if (_stretch == value)
                {
                    return;
                }
                _stretch = value;
                // Virtual so derived classes can add their own reaction. Held media learn of the
                // new value only when something calls their ParentStretchChange.
                stretchChanged();
            }
        }

        /// <summary>
        /// The stretch of a stitched clip holding this media; 1 elsewhere.
        /// </summary>
        public double ParentStretch
        {
            get
            {
                var parent = ParentMedia as StitchedMediaViewModel;
                // A missing parent, a parent that is not stitched, and a zero or negative stretch
                // all give 1.0. This keeps ParentedStartTime from collapsing to zero or changing
                // sign.
                return parent == null || parent.Stretch <= 0 ? 1.0 : parent.Stretch;
            }
        }

        protected virtual void stretchChanged()
        {
            OnPropertyChanged("Stretch");
        }

        public void ParentStretchChange()
        {
            OnPropertyChanged("ParentStretch");
            OnPropertyChanged("ParentedStartTime");
        }

        public void SetStartTimeAndDuration(long startTime, long duration)
        {
            // The raw setters are private, so this method is the only way to set them. Both values
            // are written before TimesChanged, so one MediaMoved event covers the whole change.
            long oldStart = StartTime;
            long oldEnd = EndTime;
            StartTimeNoAdjust = startTime;
            DurationNoAdjust = duration;
            TimesChanged(oldStart, oldEnd);
        }

        public event EventHandler<MediaMovedEventArgs> MediaMoved;

        private void TimesChanged(long oldStart, long oldEnd)
        {
            // The derived time properties are announced on every call, even when they did not
            // move.
            OnPropertyChanged("StartTime");
            OnPropertyChanged("Duration");
            OnPropertyChanged("EndTime");
            OnPropertyChanged("GlobalStartTime");
            // These calls only set the dirty flags. The provider is asked again on the next read
            // of VisibleStartTime or VisibleEndOffset, or on an Update call.
            InvalidateVisibleStartTime();
            InvalidateVisibleEndOffset();
            // For example, SetStartTimeAndDuration with the current values raises no MediaMoved. A
            // duration change that keeps the start but moves the end does raise it.
            if (oldStart == StartTime && oldEnd == EndTime)
            {
                return;
            }
            EventHandler<MediaMovedEventArgs> handler = MediaMoved;
            if (handler != null)
            {
                handler(this, new MediaMovedEventArgs
                {
                    OldStartTime = oldStart,
                    OldEndTime = oldEnd,
                    NewStartTime = StartTime,
                    NewEndTime = EndTime
                });
            }
        }

        #endregion

        #region Visible range within a parent

        /// <summary>
        /// How much of the media's start the parent's trim hides (see MediaProvider.VisibleStartTimeOfMedia).
        /// </summary>
        public long VisibleStartTime
        {
            get
            {
                // Lazy recompute: the first read after an invalidation asks the provider. That
                // read can raise PropertyChanged from inside the getter.
                if (VisibleStartTimeDirty)
                {
                    UpdateVisibleStartTime(true);
                }
                return _visibleStartTime;
            }
        }

        public bool VisibleStartTimeDirty { get; private set; }

        public void InvalidateVisibleStartTime()
        {
            VisibleStartTimeDirty = true;
        }

        public virtual void UpdateVisibleStartTime(bool forceUpdate)
        {
            // forceUpdate recomputes even when the value is clean. Without it, the call does
            // nothing unless the value was invalidated.
            if (!forceUpdate && !VisibleStartTimeDirty)
            {
                return;
            }
            // The flag is cleared before asking the provider, so the cached value counts as
            // current from this point on.
            VisibleStartTimeDirty = false;
            // Without a media provider the media is treated as having nothing hidden at its start.
            long value = MediaProvider == null ? 0 : MediaProvider.VisibleStartTimeOfMedia(this);
            if (_visibleStartTime != value)
            {
                _visibleStartTime = value;
                OnPropertyChanged("VisibleStartTime");
            }
        }

        /// <summary>
        /// How far the media runs past the parent's visible end.
        /// </summary>
        public long VisibleEndOffset
        {
            get
            {
                // Same lazy pattern as VisibleStartTime: a dirty flag forces a fresh provider
                // query on read.
                if (VisibleEndOffsetDirty)
                {
                    UpdateVisibleEndOffset(true);
                }
                return _visibleEndOffset;
            }
        }

        public bool VisibleEndOffsetDirty { get; private set; }

        public void InvalidateVisibleEndOffset()
        {
            VisibleEndOffsetDirty = true;
        }

        public virtual void UpdateVisibleEndOffset(bool forceUpdate)
        {
            if (!forceUpdate && !VisibleEndOffsetDirty)
            {
                return;
            }
            VisibleEndOffsetDirty = false;
            // Without a media provider the offset is 0. As with the start, change notification is
            // raised only when the value differs.
            long value = MediaProvider == null ? 0 : MediaProvider.VisibleEndOffsetOfMedia(this);
            if (_visibleEndOffset != value)
            {
                _visibleEndOffset = value;
                OnPropertyChanged("VisibleEndOffset");
            }
        }

        /// <summary>
        /// For a group or stitched clip: the end of what it shows, in the time of the media it holds.
        /// </summary>
        public long InternalVisibleEndTime
        {
            // Maps the host's shown length back into the time of its contents. For example,
            // Duration 200 with Stretch 2 gives 100. A non-positive stretch counts as 1, and the
            // cast truncates.
            get { return (long)(Duration / (Stretch <= 0 ? 1.0 : Stretch)); }
        }

        /// <summary>
        /// Whether the media's end is shown by the host with the given mixer id and by every host above it.
        /// </summary>
        public bool IsMediaEndInVisibleRange(ObjectId mixerId)
        {
            // Only hosts of type MediaHostOnTimelineViewModel take part. When no such host is
            // found, the chain ends and the answer is true.
            var host = MediaProvider == null ? null : MediaProvider.MediaListHostWithMixerId(mixerId) as MediaHostOnTimelineViewModel;
            if (host == null)
            {
                return true;
            }
            // Compares this media's end with the host's internal visible end, then repeats the
            // check for the host in its own parent. For example, an end of 150 against a host end
            // of 100 gives false without going further up.
            return EndTime <= host.InternalVisibleEndTime && host.IsMediaEndInVisibleRange(host.ParentMixerId);
        }

        public ViewportState MediaViewportState
        {
            get { return _viewportState; }
            set
            {
                // The guard keeps repeated viewport checks that arrive at the same state from
                // raising notifications.
                if (_viewportState == value)
                {
                    return;
                }
                _viewportState = value;
                OnPropertyChanged("MediaViewportState");
            }
        }

        #endregion

        #region Layout

        public double Height
        {
            // Read from the track provider on each access, using both the track and the root
            // track. RaiseHeightChanged is how bindings learn that it changed.
            get { return TrackProvider == null ? TrackProvider.DefaultTrackHeight : TrackProvider.GetTrackHeight(TrackId, RootTrackId); }
        }

        /// <summary>
        /// The height the view was last arranged at.
        /// </summary>
        public double DesiredHeight
        {
            get { return _desiredHeight; }
            set
            {
                if (_desiredHeight == value)
                {
                    return;
                }
                _desiredHeight = value;
                OnPropertyChanged("DesiredHeight");
            }
        }

        public double KeyframePanelHeight
        {
            get { return _keyframePanelHeight; }
            set
            {
                if (_keyframePanelHeight == value)
                {
                    return;
                }
                _keyframePanelHeight = value;
                OnPropertyChanged("KeyframePanelHeight");
                // TotalHeight includes this height, so it is announced as well.
                OnPropertyChanged("TotalHeight");
            }
        }

        /// <summary>
        /// Height of the keyframe panels of this media and of the media it holds.
        /// </summary>
        public double CompositeKeyframePanelHeight
        {
            get { return _compositeKeyframePanelHeight; }
            set
            {
                if (_compositeKeyframePanelHeight == value)
                {
                    return;
                }
                _compositeKeyframePanelHeight = value;
                OnPropertyChanged("CompositeKeyframePanelHeight");
                // TotalHeight is raised for derived classes whose TotalHeight uses this height.
                // The base sum does not include it.
                OnPropertyChanged("TotalHeight");
            }
        }

        /// <summary>
        /// Height of the panels drawn above the media (such as markers).
        /// </summary>
        public double CompositeTopPanelHeight
        {
            get { return _compositeTopPanelHeight; }
            set
            {
                if (_compositeTopPanelHeight == value)
                {
                    return;
                }
                _compositeTopPanelHeight = value;
                OnPropertyChanged("CompositeTopPanelHeight");
                OnPropertyChanged("TotalHeight");
            }
        }

        public virtual double TotalHeight
        {
            // For example, Height 60, KeyframePanelHeight 30 and CompositeTopPanelHeight 20 give
            // 110.
            get { return Height + KeyframePanelHeight + CompositeTopPanelHeight; }
        }

        public bool IsKeyframePanelLockedOpen
        {
            get { return _isKeyframePanelLockedOpen; }
            set
            {
                if (_isKeyframePanelLockedOpen == value)
                {
                    return;
                }
                _isKeyframePanelLockedOpen = value;
                OnPropertyChanged("IsKeyframePanelLockedOpen");
            }
        }

        public void RaiseHeightChanged()
        {
            // Public so code that changes track heights elsewhere can refresh bindings without
            // touching TrackId.
            OnPropertyChanged("Height");
            OnPropertyChanged("TotalHeight");
        }

        /// <summary>
        /// Whether the view should scroll itself into view once loaded (set for media just added).
        /// </summary>
        public bool ScrollIntoViewOnLoaded { get; set; }

        #endregion

        #region State

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Setting this only changes the shown flag and does not tell MediaManager.
                // Selection requests go through SetIsSelected.
                if (_isSelected == value)
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Asks the track to select the media; IsSelected follows the selection event.
        /// </summary>
        public void SetIsSelected(bool selected, bool multiple)
        {
            if (MediaManager != null)
            {
                // With no MediaManager assigned, the request is dropped and IsSelected stays as it
                // is.
                MediaManager.SetIsMediaSelected(MediaId, selected, multiple);
            }
        }

        /// <summary>
        /// Selects the media, adding to the selection while Shift or Control is held.
        /// </summary>
        public void SetIsSelected(bool selected)
        {
            SetIsSelected(selected, Util.IsMultipleSelectionKeyDown());
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (_isLocked == value)
                {
                    return;
                }
                _isLocked = value;
                OnPropertyChanged("IsLocked");
                // IsNotEditable is derived from both IsLocked and IsHidden, so each setter
                // announces it.
                OnPropertyChanged("IsNotEditable");
            }
        }

        public bool IsHidden
        {
            get { return _isHidden; }
            set
            {
                if (_isHidden == value)
                {
                    return;
                }
                _isHidden = value;
                OnPropertyChanged("IsHidden");
                OnPropertyChanged("IsNotEditable");
            }
        }

        public bool IsNotEditable
        {
            get { return IsLocked || IsHidden; }
        }

        #endregion

        #region Media kind

        public virtual bool IsVisual
        {
            // True when any of the visual bits is set. For example, Audio alone gives false and
            // Video|Audio gives true.
            get { return (MediaType & (MediaTypes.Video | MediaTypes.Image | MediaTypes.TextBox | MediaTypes.Callout | MediaTypes.Camrec | MediaTypes.Trec)) != 0; }
        }

        public virtual bool IsCamrec
        {
            get { return (MediaType & MediaTypes.Camrec) != 0; }
        }

        public virtual bool IsTrec
        {
            get { return (MediaType & MediaTypes.Trec) != 0; }
        }

        public virtual bool IsCamrecOrTrec
        {
            get { return IsCamrec || IsTrec; }
        }

        public virtual bool IsVideo
        {
            get { return (MediaType & MediaTypes.Video) != 0; }
        }

        public virtual bool HasAudio
        {
            get { return (MediaType & MediaTypes.Audio) != 0; }
        }

        public virtual bool IsCamrecOrVideo
        {
            get { return IsCamrec || IsVideo; }
        }

        public virtual bool IsCamrecOrVideoOrAudio
        {
            get { return IsCamrecOrVideo || HasAudio; }
        }

        /// <summary>
        /// Video and audio in one piece of media.
        /// </summary>
        public virtual bool IsUnified
        {
            // Both bits are required: Video alone or Audio alone gives false.
            get { return (MediaType & MediaTypes.Video) != 0 && (MediaType & MediaTypes.Audio) != 0; }
        }

        #endregion

        #region Audio

        /// <summary>
        /// Where the media's audio starts in its source, as the native side reports it.
        /// </summary>
        public long AudioMediaStartTimeNoAdjust { get; private set; }

        public long AudioMediaStartTime
        {
            // The getter subtracts the transition start adjustment, but the setter stores the
            // value as the raw start. For example, writing 100 with an adjustment of 10 then reads
            // back 90.
            get { return AudioMediaStartTimeNoAdjust - TransitionStartAdjust; }
            set
            {
                // The comparison is against the raw value, which is the same one the setter
                // stores.
                if (AudioMediaStartTimeNoAdjust == value)
                {
                    return;
                }
                AudioMediaStartTimeNoAdjust = value;
                OnPropertyChanged("AudioMediaStartTime");
                // The waveform is drawn from this offset into the source, so it is laid out again.
                UpdateWaveformLayout();
            }
        }

        public virtual bool HasAudioEffect
        {
            get { return _hasAudioEffect; }
            set
            {
                if (_hasAudioEffect == value)
                {
                    return;
                }
                _hasAudioEffect = value;
                // The notification is in a public method so other code can re-announce the flag
                // without changing it.
                HasAudioEffectChanged();
            }
        }

        public void HasAudioEffectChanged()
        {
            OnPropertyChanged("HasAudioEffect");
        }

        /// <summary>
        /// Lays the waveform out again after times, keyframes or zoom changed.
        /// </summary>
        public virtual void UpdateWaveformLayout()
        {
        }

        #endregion

        #region Keyframes

        public ObservableCollection<AudioLevelKeyframeViewModel> AudioLevelKeyframeList
        {
            // Each list is a single read-only instance created with the object, so bindings stay
            // attached while items come and go.
            get { return _audioLevelKeyframeList; }
        }

        public ObservableCollection<CursorKeyframeViewModel> CursorKeyframeList
        {
            get { return _cursorKeyframeList; }
        }

        public ObservableCollection<ZoomObjectViewModel> ZoomList
        {
            get { return _zoomList; }
        }

        public ObservableCollection<CursorClickViewModel> CursorClickList
        {
            get { return _cursorClickList; }
        }

        /// <summary>
        /// Inserts the keyframe in time order, since the envelope is drawn from each point to the next.
        /// </summary>
        public void AddAudioLevelKeyframe(AudioLevelKeyframeViewModel keyframe)
        {
            int index = 0;
            // The scan moves past keyframes with an equal time, so a new keyframe goes after them.
            // For example, inserting time 50 into 0, 50, 100 lands at index 2.
            while (index < _audioLevelKeyframeList.Count && _audioLevelKeyframeList[index].KeyframeTime <= keyframe.KeyframeTime)
            {
                index++;
            }
            _audioLevelKeyframeList.Insert(index, keyframe);
            // After the insert, every link is rebuilt so the keyframe before the new one points to
            // it.
            LinkAudioLevelKeyframes();
            UpdateWaveformLayout();
        }

        /// <summary>
        /// Each audio level keyframe knows the one after it, which the envelope draws to.
        /// </summary>
        private void LinkAudioLevelKeyframes()
        {
            for (int i = 0; i < _audioLevelKeyframeList.Count; i++)
            {
                // The last keyframe gets null, which ends the envelope there.
                _audioLevelKeyframeList[i].NextKeyframe = i + 1 < _audioLevelKeyframeList.Count ? _audioLevelKeyframeList[i + 1] : null;
            }
        }

        public KeyframeViewModel KeyframeWithId(ObjectId keyframeId, KeyframeType keyframeType)
        {
            switch (keyframeType)
            {
                case KeyframeType.AudioLevel:
                    // Each list is searched linearly by id. A missing id gives null.
                    return _audioLevelKeyframeList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                case KeyframeType.CursorEffect:
                    return _cursorKeyframeList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                case KeyframeType.Zoom:
                    return _zoomList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                default:
                    // Types other than these three, including cursor clicks, are not searched and
                    // give null.
                    return null;
            }
        }

        public void RemoveKeyframe(ObjectId keyframeId, KeyframeType keyframeType)
        {
            switch (keyframeType)
            {
                case KeyframeType.AudioLevel:
                    var audioKeyframe = _audioLevelKeyframeList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                    // An unknown id is ignored.
                    if (audioKeyframe != null)
                    {
                        _audioLevelKeyframeList.Remove(audioKeyframe);
                        // Only audio level keyframes are linked and feed the waveform, so only
                        // this case relinks and lays out again.
                        LinkAudioLevelKeyframes();
                        UpdateWaveformLayout();
                    }
                    break;
                case KeyframeType.CursorEffect:
                    var cursorKeyframe = _cursorKeyframeList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                    if (cursorKeyframe != null)
                    {
                        _cursorKeyframeList.Remove(cursorKeyframe);
                    }
                    break;
                case KeyframeType.Zoom:
                    var zoom = _zoomList.FirstOrDefault(keyframe => keyframe.Id == keyframeId);
                    if (zoom != null)
                    {
                        _zoomList.Remove(zoom);
                    }
                    break;
            }
        }

        #endregion

        #region Markers and quizzes

        /// <summary>
        /// The markers on this media within the range last given to UpdateParametersInVisibleRange.
        /// </summary>
        public ObservableCollection<MarkerViewModel> Markers
        {
            get
            {
                // A new collection is built on each read, filtered to the current range. Changes
                // made to it do not reach the manager, and without a manager it is empty.
                return MarkerManager == null
                    ? new ObservableCollection<MarkerViewModel>()
                    : new ObservableCollection<MarkerViewModel>(MarkerManager.GetMarkersForMediaId(MediaId).Where(IsParameterInRange));
            }
        }

        public ObservableCollection<QuizViewModel> Quizzes
        {
            get
            {
                // Built the same way as Markers, from QuizManager and filtered by the same range.
                return QuizManager == null
                    ? new ObservableCollection<QuizViewModel>()
                    : new ObservableCollection<QuizViewModel>(QuizManager.GetQuizzesForMediaId(MediaId).Where(IsParameterInRange));
            }
        }

        public void RaiseMarkersPropertyChanged()
        {
            OnPropertyChanged("Markers");
        }

        public void RaiseQuizzesPropertyChanged()
        {
            OnPropertyChanged("Quizzes");
        }

        /// <summary>
        /// Keeps only the markers and quizzes between the global start and end times.
        /// </summary>
        public void UpdateParametersInVisibleRange(long globalStart, long globalEnd, ObjectId mixerId)
        {
            // The range is stored before the change notifications so that views re-reading Markers
            // and Quizzes get the new filter. Until the first call, the range is long.MinValue to
            // long.MaxValue and everything passes.
            _parameterRangeStart = globalStart;
            _parameterRangeEnd = globalEnd;
            RaiseMarkersPropertyChanged();
            RaiseQuizzesPropertyChanged();
        }

        private bool IsParameterInRange(ParameterViewModel parameter)
        {
            // Both bounds are inclusive. With a range of 100 to 200, a marker at 200 is kept and
            // one at 201 is dropped.
            return parameter.GlobalTime >= _parameterRangeStart && parameter.GlobalTime <= _parameterRangeEnd;
        }

        #endregion

        #region Trim and clip speed

        public void StartTrim(TrimPosition trimPosition)
        {
            // MediaManager is not set by the constructor and must be assigned before any trim or
            // clip-speed call.
            MediaManager.StartMediaTrim(MediaId, trimPosition);
        }

        public void Trim(long offset, TrimPosition trimPosition, bool adjustOffset)
        {
            MediaManager.MediaTrim(MediaId, offset, trimPosition, adjustOffset);
        }

        public void EndTrim(TrimPosition trimPosition, bool success)
        {
            MediaManager.EndMediaTrim(MediaId, success);
        }

        public void StartModifyingClipSpeed(TrimPosition trimPosition)
        {
            // The flag is set before the manager is told, so bindings already see the speed change
            // as under way while the manager works.
            IsModifyingClipSpeed = true;
            MediaManager.StartModifyingMediaClipSpeed(MediaId, trimPosition);
        }

        public void ModifyClipSpeed(long offset, TrimPosition trimPosition)
        {
            MediaManager.ModifyMediaClipSpeed(MediaId, offset, trimPosition);
        }

        public void EndModifyingClipSpeed(TrimPosition trimPosition)
        {
            MediaManager.EndModifyingMediaClipSpeed(MediaId);
            // The flag is cleared only after the manager has ended the change.
            IsModifyingClipSpeed = false;
        }

        public bool IsModifyingClipSpeed
        {
            get { return _isModifyingClipSpeed; }
            private set
            {
                // Raised on every write, with no equality check.
                _isModifyingClipSpeed = value;
                OnPropertyChanged("IsModifyingClipSpeed");
            }
        }

        /// <summary>
        /// Stitch times from the native side, for a stitched clip.
        /// </summary>
        public virtual void UpdateStitchTimes(List<double> newStitchTimes)
        {
        }

        #endregion

        #region Fields

        protected IThumbnailProvider _thumbnailProvider;
        private ObjectId _mediaId;
        private ObjectId _trackId;
        /// <summary>
        /// Starts as NonObjectId, the same value ChangeRootTrack uses for no root track.
        /// </summary>
        private ObjectId _rootTrackId = ReservedObjectId.NonObjectId;
        private ObjectId _parentMixerId;
        private MediaTypes _mediaType;
        private string _displayName = string.Empty;
        private long _transitionStartAdjust;
        private long _transitionDurationAdjust;
        private long _startTrimOffset;
        /// <summary>
        /// Starts at 1.0, which leaves times unscaled.
        /// </summary>
        private double _stretch = 1.0;
        private long _visibleStartTime;
        private long _visibleEndOffset;
        private ViewportState _viewportState = ViewportState.None;
        private double _desiredHeight;
        private double _keyframePanelHeight;
        private double _compositeKeyframePanelHeight;
        private double _compositeTopPanelHeight;
        private double _bottomSectionHeight;
        private double _topSectionHeight;
        private bool _isKeyframePanelLockedOpen;
        private bool _isSelected;
        private bool _isLocked;
        private bool _isHidden;
        private bool _hasAudioEffect;
        private bool _isModifyingClipSpeed;
        /// <summary>
        /// The widest possible range, so until UpdateParametersInVisibleRange is called, every
        /// marker and quiz counts as in range.
        /// </summary>
        private long _parameterRangeStart = long.MinValue;
        private long _parameterRangeEnd = long.MaxValue;
        private readonly ObservableCollection<AudioLevelKeyframeViewModel> _audioLevelKeyframeList = new ObservableCollection<AudioLevelKeyframeViewModel>();
        private readonly ObservableCollection<CursorKeyframeViewModel> _cursorKeyframeList = new ObservableCollection<CursorKeyframeViewModel>();
        private readonly ObservableCollection<ZoomObjectViewModel> _zoomList = new ObservableCollection<ZoomObjectViewModel>();
        private readonly ObservableCollection<CursorClickViewModel> _cursorClickList = new ObservableCollection<CursorClickViewModel>();

        #endregion

        #region Services

        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }
        public IProjectPropertiesProvider ProjectPropertiesProvider { get; private set; }
        public IEditingStateSignaller EditingStateSignaller { get; private set; }
        public ITimelineCommandProvider TimelineCommandProvider { get; private set; }
        public IHotkeyProvider HotkeyProvider { get; private set; }
        public IKeyframeModifier KeyframeModifier { get; private set; }
        public MediaDragger MediaDragger { get; private set; }
        public MediaProvider MediaProvider { get; private set; }
        public TrackProvider TrackProvider { get; private set; }
        public MarkerManager MarkerManager { get; private set; }
        public SnaplineManager SnaplineManager { get; private set; }
        public QuizManager QuizManager { get; private set; }

        #endregion

        #region IKeyframeHost

        /// <summary>
        /// A moved audio level keyframe is put back in time order, since the envelope is drawn
        /// point to point, and the waveform laid out again.
        /// </summary>
        public virtual void OnChildKeyframeTimeChanged(ObjectId keyframeId, KeyframeType keyframeType)
        {
            // Only audio level keyframes are ordered and linked, so changes to other kinds need
            // nothing here.
            if (keyframeType != KeyframeType.AudioLevel)
            {
                return;
            }
            var keyframe = _audioLevelKeyframeList.FirstOrDefault(item => item.Id == keyframeId);
            if (keyframe == null)
            {
                return;
            }
            int oldIndex = _audioLevelKeyframeList.IndexOf(keyframe);
            // The new index counts the other keyframes at or before the new time, the same rule
            // AddAudioLevelKeyframe uses. For example, with times 10, 40, 70, moving 10 to 60
            // gives 1, and Move(0, 1) yields 40, 60, 70.
            int newIndex = _audioLevelKeyframeList.Count(item => item != keyframe && item.KeyframeTime <= keyframe.KeyframeTime);
            if (newIndex != oldIndex)
            {
                _audioLevelKeyframeList.Move(oldIndex, newIndex);
                LinkAudioLevelKeyframes();
            }
            // Laid out again even when the order stays the same, since the keyframe's time itself
            // changed.
            UpdateWaveformLayout();
        }

        #endregion

        #region ISectionHeightProvider

        /// <summary>
        /// Heights of the audio section below and the visual section above the split of the media.
        /// </summary>
        public double BottomSectionHeight
        {
            get { return _bottomSectionHeight; }
            // Both section heights raise PropertyChanged on every write, with no equality check.
            set { _bottomSectionHeight = value; OnPropertyChanged("BottomSectionHeight"); }
        }

        public double TopSectionHeight
        {
            get { return _topSectionHeight; }
            set { _topSectionHeight = value; OnPropertyChanged("TopSectionHeight"); }
        }

        #endregion
    }
}
