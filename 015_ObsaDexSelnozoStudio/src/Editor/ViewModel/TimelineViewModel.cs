/*
 * Builds and maintains the timeline's tree of view models from native events. The constructor
 * creates the providers and managers, then subscribes handlers to the mixer, the track and the
 * timeline, so that each native event updates a track, media, caption, keyframe, thumbnail or
 * state flag. Media and tracks are held in MediaProvider and TrackProvider, keyed by mixer id.
 * This object exposes the lists for its own mixer id, which starts as a generated placeholder and
 * is replaced by the first unowned mixer the native side reports. Dispose removes the same
 * handlers and disposes the managers.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using ObsaDex.SelnozoStudio.Editor.Command;
    using ObsaDex.SelnozoStudio.Editor.Dialog;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// The root of the timeline: the media list of the top mixer, the source of the zoom, playhead,
    /// editing state, commands, thumbnails and waveforms that every media view model is handed,
    /// and the owner of the managers. It turns the native side's track, mixer and timeline events
    /// into view models.
    /// </summary>
    public class TimelineViewModel : ViewModelBase,
                                     IPixelsPerFrameProvider,
                                     IPlayheadInfoProvider,
                                     IProjectPropertiesProvider,
                                     IEditingStateSignaller,
                                     ITimelineCommandProvider,
                                     IHotkeyProvider,
                                     IThumbnailProvider,
                                     IWaveformProvider,
                                     IMediaListHost,
                                     IDisposable
    {
        /// <summary>
        /// Room left after the last media so it can be dragged past the end.
        /// </summary>
        private const double TrailingPixels = 200;

        /// <summary>
        /// Native timeline that raises most events and receives commands, playhead moves, thumbnail
        /// and waveform loads, and config reads.
        /// </summary>
        private readonly ITimeline _timeline;
        /// <summary>
        /// Root mixer whose TrackAdded and TrackRemoved events are turned into TrackViewModels.
        /// </summary>
        private readonly IMixer _mixer;
        /// <summary>
        /// Track event source for media, captions, waveform ids and track hidden, locked or layout
        /// changes.
        /// </summary>
        private readonly ITrack _track;
        /// <summary>
        /// Listeners registered through AddWeakListener. A WeakReference does not keep its target
        /// alive, so a listener can be collected without unregistering; dead entries are pruned on
        /// each zoom change.
        /// </summary>
        private readonly List<WeakReference> _pixelsPerFrameListeners = new List<WeakReference>();

        #region Construction

        /// <summary>
        /// The three native objects are stored first and the managers are created next. All
        /// handlers are attached only after every manager exists, because the handlers call into
        /// these managers.
        /// </summary>
        public TimelineViewModel(ITimeline timeline, IMixer mixer, ITrack track)
        {
            _timeline = timeline;
            _mixer = mixer;
            _track = track;

            // A placeholder id until the native side names the root mixer through MixerAdded.
            _mixerId = MediaViewModelBase.IdGenerator.Next();

            // Created first because most later managers take it. Passing this hands each one this
            // object through the interfaces it implements.
            MediaProvider = new MediaProvider(this);
            // Takes MediaProvider, so it must come after it.
            TrackProvider = new TrackProvider(MediaProvider, this);
            WaveformManager = new WaveformManager(this);
            // MediaManager is needed by MediaDragger and GhostTransitionManager below, and is
            // handed to every media created in TrackMediaAddedToTrack.
            MediaManager = new MediaManager(track, timeline, MediaProvider, this);
            TrackModifier = new TrackModifier(TrackProvider, track, mixer, timeline);
            MarkerManager = new MarkerManager(timeline, this, this, this, MediaProvider);
            QuizManager = new QuizManager(timeline, this, this, this, MediaProvider);
            SnaplineManager = new SnaplineManager(timeline, this);
            // Receives this object four times, each time typed as one of the interfaces the
            // constructor requires.
            KeyframeManager = new KeyframeManager(timeline, track, MediaProvider, TrackProvider, this, this, this, this);
            CaptionProvider = new CaptionProvider(MediaProvider, TrackProvider, timeline);
            // Built after CaptionProvider, which it receives.
            CaptionManager = new CaptionManager(track, timeline, CaptionProvider, MediaProvider);
            CursorClickManager = new CursorClickManager(track, MediaProvider);
            ToolTipManager = new ToolTipManager(track, MediaProvider);
            // Needs MediaManager and both providers, so it is created near the end.
            MediaDragger = new MediaDragger(timeline, MediaProvider, TrackProvider, MediaManager, this, this);
            GhostTransitionManager = new GhostTransitionManager(timeline, MediaProvider, this, this, MediaManager);
            MultiSelectRectangleManager = new MultiSelectRectangleManager(timeline, MediaManager);

            // Track add and remove on the mixer become TrackViewModel creation and disposal.
            _mixer.TrackAdded += MixerTrackAdded;
            _mixer.TrackRemoved += MixerTrackRemoved;

            // Track layout, visibility, lock, media and caption events. Each one is removed again
            // in Dispose.
            _track.TrackChanged += TrackTrackChanged;
            _track.TrackHiddenChanged += TrackTrackHiddenChanged;
            _track.TrackLockedChanged += TrackTrackLockedChanged;
            _track.MediaAddedToTrack += TrackMediaAddedToTrack;
            _track.MediaRemovedFromTrack += TrackMediaRemovedFromTrack;
            _track.MediaMovedToTrack += TrackMediaMovedToTrack;
            _track.MediaWaveformIdChanged += TrackMediaWaveformIdChanged;
            _track.CaptionAdded += TrackCaptionAdded;
            _track.CaptionsAdded += TrackCaptionsAdded;
            _track.CaptionsRemoved += TrackCaptionsRemoved;

            // Timeline-wide events: mixers, duration, playback, playhead and selection, editing
            // flags, selection of media and keyframes, loaded data, hotkeys, config, dialogs, undo
            // history and reset.
            _timeline.MixerAdded += TimelineMixerAdded;
            _timeline.MixerRemoved += TimelineMixerRemoved;
            _timeline.TimelineDurationChanged += TimelineDurationChanged;
            _timeline.TimelinePlayStateChanged += TimelinePlayStateChanged;
            _timeline.PlayHeadChanged += TimelinePlayHeadChanged;
            _timeline.SelectedRangeChanged += TimelineSelectedRangeChanged;
            _timeline.PlayheadSelectorsAttached += TimelinePlayheadSelectorsAttached;
            _timeline.EditingStateChanged += TimelineEditingStateChanged;
            _timeline.SuppressParameterTextStateChanged += TimelineSuppressParameterTextStateChanged;
            _timeline.BrandNewMediaBeingAddedChanged += TimelineBrandNewMediaBeingAddedChanged;
            _timeline.MediaBeingAddedChanged += TimelineMediaBeingAddedChanged;
            _timeline.MediaSelectionChanged += TimelineMediaSelectionChanged;
            _timeline.KeyframeSelectionChanged += TimelineKeyframeSelectionChanged;
            _timeline.WaveFormLoaded += TimelineWaveFormLoaded;
            _timeline.ThumbnailLoaded += TimelineThumbnailLoaded;
            _timeline.ParameterThumbnailLoaded += TimelineParameterThumbnailLoaded;
            _timeline.HotkeyUpdate += TimelineHotkeyUpdate;
            _timeline.ConfigBoolUpdate += TimelineConfigBoolUpdate;
            _timeline.SpeechToTextRequest += TimelineSpeechToTextRequest;
            _timeline.SmartFocusRequest += TimelineSmartFocusRequest;
            _timeline.CommandHistoryChanged += TimelineCommandHistoryChanged;
            _timeline.TimelineReset += TimelineTimelineReset;
        }

        /// <summary>
        /// Handlers are removed before any manager is disposed, so no native event can reach a
        /// manager after its disposal. The set removed here matches the set attached in the
        /// constructor one for one.
        /// </summary>
        public void Dispose()
        {
            _mixer.TrackAdded -= MixerTrackAdded;
            _mixer.TrackRemoved -= MixerTrackRemoved;

            _track.TrackChanged -= TrackTrackChanged;
            _track.TrackHiddenChanged -= TrackTrackHiddenChanged;
            _track.TrackLockedChanged -= TrackTrackLockedChanged;
            _track.MediaAddedToTrack -= TrackMediaAddedToTrack;
            _track.MediaRemovedFromTrack -= TrackMediaRemovedFromTrack;
            _track.MediaMovedToTrack -= TrackMediaMovedToTrack;
            _track.MediaWaveformIdChanged -= TrackMediaWaveformIdChanged;
            _track.CaptionAdded -= TrackCaptionAdded;
            _track.CaptionsAdded -= TrackCaptionsAdded;
            _track.CaptionsRemoved -= TrackCaptionsRemoved;

            _timeline.MixerAdded -= TimelineMixerAdded;
            _timeline.MixerRemoved -= TimelineMixerRemoved;
            _timeline.TimelineDurationChanged -= TimelineDurationChanged;
            _timeline.TimelinePlayStateChanged -= TimelinePlayStateChanged;
            _timeline.PlayHeadChanged -= TimelinePlayHeadChanged;
            _timeline.SelectedRangeChanged -= TimelineSelectedRangeChanged;
            _timeline.PlayheadSelectorsAttached -= TimelinePlayheadSelectorsAttached;
            _timeline.EditingStateChanged -= TimelineEditingStateChanged;
            _timeline.SuppressParameterTextStateChanged -= TimelineSuppressParameterTextStateChanged;
            _timeline.BrandNewMediaBeingAddedChanged -= TimelineBrandNewMediaBeingAddedChanged;
            _timeline.MediaBeingAddedChanged -= TimelineMediaBeingAddedChanged;
            _timeline.MediaSelectionChanged -= TimelineMediaSelectionChanged;
            _timeline.KeyframeSelectionChanged -= TimelineKeyframeSelectionChanged;
            _timeline.WaveFormLoaded -= TimelineWaveFormLoaded;
            _timeline.ThumbnailLoaded -= TimelineThumbnailLoaded;
            _timeline.ParameterThumbnailLoaded -= TimelineParameterThumbnailLoaded;
            _timeline.HotkeyUpdate -= TimelineHotkeyUpdate;
            _timeline.ConfigBoolUpdate -= TimelineConfigBoolUpdate;
            _timeline.SpeechToTextRequest -= TimelineSpeechToTextRequest;
            _timeline.SmartFocusRequest -= TimelineSmartFocusRequest;
            _timeline.CommandHistoryChanged -= TimelineCommandHistoryChanged;
            _timeline.TimelineReset -= TimelineTimelineReset;

            // Disposes the managers in the order listed below.
            MediaManager.Dispose();
            MarkerManager.Dispose();
            QuizManager.Dispose();
            SnaplineManager.Dispose();
            KeyframeManager.Dispose();
            CaptionManager.Dispose();
            CursorClickManager.Dispose();
            ToolTipManager.Dispose();
            WaveformManager.Dispose();
        }

        #endregion

        #region Managers

        /// <summary>
        /// Each of these is assigned once in the constructor; the private setters are not used
        /// anywhere else in this class.
        /// </summary>
        public MediaProvider MediaProvider { get; private set; }
        public TrackProvider TrackProvider { get; private set; }
        public TrackModifier TrackModifier { get; private set; }
        public MediaManager MediaManager { get; private set; }
        public MarkerManager MarkerManager { get; private set; }
        public QuizManager QuizManager { get; private set; }
        public SnaplineManager SnaplineManager { get; private set; }
        public KeyframeManager KeyframeManager { get; private set; }
        public CaptionProvider CaptionProvider { get; private set; }
        public CaptionManager CaptionManager { get; private set; }
        public CursorClickManager CursorClickManager { get; private set; }
        public ToolTipManager ToolTipManager { get; private set; }
        public WaveformManager WaveformManager { get; private set; }
        public MediaDragger MediaDragger { get; private set; }
        public GhostTransitionManager GhostTransitionManager { get; private set; }
        public MultiSelectRectangleManager MultiSelectRectangleManager { get; private set; }

        #endregion

        #region IMediaListHost

        /// <summary>
        /// Key under which MediaProvider and TrackProvider hold this timeline's media, tracks and
        /// track info.
        /// </summary>
        public ObjectId MixerId
        {
            get { return _mixerId; }
            private set
            {
                // Setting the same id again changes nothing and raises no notifications.
                if (_mixerId == value)
                {
                    return;
                }
                // Both providers get the old and the new id before the field changes, so _mixerId
                // still holds the old value during these calls.
                MediaProvider.ChangeMixerIdOfMediaListHost(_mixerId, value);
                TrackProvider.ChangeMixerIdOfMediaListHost(_mixerId, value);
                _mixerId = value;
                // The three list properties read through MixerId, so bindings must re-read them.
                // For example, after a placeholder id is replaced by the native id, MediaList
                // returns MediaProvider.MediaList for the native id.
                OnPropertyChanged("MixerId");
                OnPropertyChanged("MediaList");
                OnPropertyChanged("Tracks");
                OnPropertyChanged("TrackInfoDictionary");
            }
        }

        /// <summary>
        /// Not cached. Each read looks up the collection for the current MixerId.
        /// </summary>
        public ObservableCollection<MediaViewModelBase> MediaList
        {
            get { return MediaProvider.MediaList(MixerId); }
        }

        public ObservableCollection<TrackViewModel> Tracks
        {
            get { return TrackProvider.TrackList(MixerId); }
        }

        /// <summary>
        /// Dictionary raises no change notifications of its own, so callers that edit it in place
        /// call RaiseTrackInfoDictionaryChanged.
        /// </summary>
        public Dictionary<ObjectId, TrackProvider.TrackInfo> TrackInfoDictionary
        {
            get { return TrackProvider.TrackInfoDictionary(MixerId); }
        }

        /// <summary>
        /// Lets other code tell bindings that the track info for this mixer changed without
        /// replacing the dictionary.
        /// </summary>
        public void RaiseTrackInfoDictionaryChanged()
        {
            OnPropertyChanged("TrackInfoDictionary");
        }

        #endregion

        #region Zoom (IPixelsPerFrameProvider)

        /// <summary>
        /// Zoom level in pixels per frame. It starts at 1.0 and only ever holds positive values.
        /// </summary>
        public double PixelsPerFrame
        {
            get { return _pixelsPerFrame; }
            set
            {
                // Zero or negative values are ignored. For example, setting 0 leaves the zoom at
                // its previous value.
                if (_pixelsPerFrame == value || value <= 0)
                {
                    return;
                }
                _pixelsPerFrame = value;
                // DurationInPixels depends on the zoom, so it is raised together with
                // PixelsPerFrame.
                OnPropertyChanged("PixelsPerFrame");
                OnPropertyChanged("DurationInPixels");
                // Two notification paths: the ordinary event, then the weak listeners.
                RaiseEvent(PixelsPerFrameChanged);
                NotifyPixelsPerFrameListeners();
            }
        }

        public event EventHandler PixelsPerFrameChanged;

        /// <summary>
        /// No duplicate check. A listener added twice is called twice on each zoom change.
        /// </summary>
        public void AddWeakListener(IWeakEventListener listener)
        {
            _pixelsPerFrameListeners.Add(new WeakReference(listener));
        }

        /// <summary>
        /// Calls every live weak listener with this object as sender and TimelineViewModel as the
        /// manager type.
        /// </summary>
        private void NotifyPixelsPerFrameListeners()
        {
            // Removes entries whose targets have been collected, so the list does not grow with
            // dead references.
            _pixelsPerFrameListeners.RemoveAll(reference => !reference.IsAlive);
            // Iterates over a copy, so a listener that adds another listener during its callback
            // does not change the list being enumerated.
            foreach (WeakReference reference in _pixelsPerFrameListeners.ToList())
            {
                // The target can still be collected between pruning and this read, so null is
                // checked again.
                var listener = reference.Target as IWeakEventListener;
                if (listener != null)
                {
                    listener.ReceiveWeakEvent(typeof(TimelineViewModel), this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Set while the zoom slider's thumb is dragged.
        /// </summary>
        public bool IsZooming
        {
            get { return _isZooming; }
            // Raises the change even when the value is unchanged.
            set { _isZooming = value; OnPropertyChanged("IsZooming"); }
        }

        /// <summary>
        /// Exposes the trailing room to bindings and to DurationInPixels.
        /// </summary>
        public double PixelsAtEndOfTimeline
        {
            get { return TrailingPixels; }
        }

        /// <summary>
        /// Length of the timeline in frames.
        /// </summary>
        public long Duration
        {
            // Set only from TimelineDurationChanged. The setter raises even when the value is
            // unchanged.
            get { return _duration; }
            private set
            {
                _duration = value;
                OnPropertyChanged("Duration");
                OnPropertyChanged("DurationInPixels");
            }
        }

        /// <summary>
        /// Timeline width in pixels. For example, 300 frames at 2 pixels per frame gives 600, plus
        /// 200 of trailing room, for a width of 800.
        /// </summary>
        public double DurationInPixels
        {
            get { return Duration * PixelsPerFrame + PixelsAtEndOfTimeline; }
        }

        /// <summary>
        /// Mirrors the native play state from TimelinePlayStateChanged.
        /// </summary>
        public bool IsPlaying
        {
            get { return _isPlaying; }
            private set { _isPlaying = value; OnPropertyChanged("IsPlaying"); }
        }

        #endregion

        #region Playhead (IPlayheadInfoProvider)

        /// <summary>
        /// The playhead's frame. Setting it asks the native side to move the playhead; the value
        /// follows its PlayHeadChanged event.
        /// </summary>
        public long CurrentFrame
        {
            // The setter does not write _currentFrame. The field changes only in
            // TimelinePlayHeadChanged, so the value stays the same until the native side reports
            // the move.
            get { return _currentFrame; }
            set
            {
                // A request for the frame already shown is not sent to the native side.
                if (_currentFrame != value)
                {
                    _timeline.SetPlayHeadPosition(value);
                }
            }
        }

        /// <summary>
        /// Read-only. Start and end are written together in TimelineSelectedRangeChanged.
        /// </summary>
        public long SelectionStartFrame
        {
            get { return _selectionStartFrame; }
        }

        public long SelectionEndFrame
        {
            get { return _selectionEndFrame; }
        }

        /// <summary>
        /// Derived value. For example, a selection from 100 to 250 has a duration of 150.
        /// </summary>
        public long SelectionDuration
        {
            get { return SelectionEndFrame - SelectionStartFrame; }
        }

        /// <summary>
        /// True only when the end is after the start. An equal or reversed range counts as no
        /// selection.
        /// </summary>
        public bool IsPlayheadSelection
        {
            get { return SelectionDuration > 0; }
        }

        /// <summary>
        /// Flags from TimelinePlayheadSelectorsAttached telling whether each end of the selection
        /// moves with the playhead.
        /// </summary>
        public bool SelectionStartAttachedToPlayhead
        {
            get { return _selectionStartAttached; }
        }

        public bool SelectionEndAttachedToPlayhead
        {
            get { return _selectionEndAttached; }
        }

        #endregion

        #region Scrolling (IProjectPropertiesProvider)

        /// <summary>
        /// Set by the view while the timeline scrolls sideways.
        /// </summary>
        public bool IsScrollingHorizontally
        {
            get { return _isScrollingHorizontally; }
            // Raises the change even when the value is unchanged.
            set { _isScrollingHorizontally = value; OnPropertyChanged("IsScrollingHorizontally"); }
        }

        /// <summary>
        /// These three flags are read from the native config on first use and then served from
        /// _configValues.
        /// </summary>
        public bool DeferredScrolling
        {
            get { return ConfigValue(ConfigType.DeferredScrolling); }
        }

        public bool UseVirtualPanel
        {
            get { return ConfigValue(ConfigType.UseVirtualPanel); }
        }

        public bool DrawDoubleSidedWaveforms
        {
            get { return ConfigValue(ConfigType.DrawDoubleSidedWaveforms); }
        }

        /// <summary>
        /// A configuration flag of the native side, read once and then kept by ConfigBoolUpdate.
        /// </summary>
        private bool ConfigValue(ConfigType id)
        {
            // The first read calls GetBoolConfigValue and caches the result. Later reads use the
            // cache, which TimelineConfigBoolUpdate overwrites. If an update arrives before the
            // first read, the native call is skipped.
            bool value;
            if (!_configValues.TryGetValue(id, out value))
            {
                value = _timeline.GetBoolConfigValue(id);
                _configValues[id] = value;
            }
            return value;
        }

        #endregion

        #region Editing state (IEditingStateSignaller)

        /// <summary>
        /// The editing flags below are read-only and change only through SetState, which raises the
        /// event only on a real change.
        /// </summary>
        public bool IsAudioEditing { get { return _isAudioEditing; } }
        public event EventHandler IsAudioEditingChanged;

        public bool IsLoadingProject { get { return _isLoadingProject; } }
        public event EventHandler IsLoadingProjectChanged;

        public bool IsTransitionDragging { get { return _isTransitionDragging; } }
        public event EventHandler IsTransitionDraggingChanged;

        public bool IsMarkerEditing { get { return _isMarkerEditing; } }
        public event EventHandler IsMarkerEditingChanged;

        public bool IsCaptionEditing { get { return _isCaptionEditing; } }
        public event EventHandler IsCaptionEditingChanged;

        public bool IsSuppressingParameterTextChanges { get { return _isSuppressingParameterTextChanges; } }
        public event EventHandler IsSuppressingParameterTextChanged;

        /// <summary>
        /// These two flags have property notifications but no events.
        /// </summary>
        public bool IsBrandNewMediaBeingAdded { get { return _isBrandNewMediaBeingAdded; } }
        public bool IsMediaBeingAdded { get { return _isMediaBeingAdded; } }

        public bool IsQuizEditing { get { return _isQuizEditing; } }
        public event EventHandler IsQuizEditingChanged;

        /// <summary>
        /// Defaults to true. Written from every EditingStateChanged, and it raises even when the
        /// value is unchanged.
        /// </summary>
        public bool IsTimelineEnabled
        {
            get { return _isTimelineEnabled; }
            private set { _isTimelineEnabled = value; OnPropertyChanged("IsTimelineEnabled"); }
        }

        /// <summary>
        /// Stores a new editing flag; when it changed, raises the property and its event.
        /// </summary>
        private void SetState(ref bool field, bool value, string propertyName, EventHandler handler)
        {
            // An unchanged value raises nothing, so subscribers are called only on transitions.
            if (field == value)
            {
                return;
            }
            // The field is stored before the notifications, so handlers that read the property see
            // the new value. The property change is raised before the event.
            field = value;
            OnPropertyChanged(propertyName);
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Hotkeys (IHotkeyProvider)

        /// <summary>
        /// Both texts are null until the first HotkeyUpdate supplies them.
        /// </summary>
        public string ExtendFrameText
        {
            get { return _extendFrameText; }
        }

        public string SplitText
        {
            get { return _splitText; }
        }

        #endregion

        #region Commands (ITimelineCommandProvider)

        /// <summary>
        /// Every command property creates its RelayCommand on first read and caches it, so bindings
        /// always get the same instance. Can-execute is delegated to the native timeline.
        /// </summary>
        public ICommand GroupSelectedItemsCommand
        {
            get { return _groupSelectedItemsCommand ?? (_groupSelectedItemsCommand = new RelayCommand(_timeline.GroupSelectedItems, _timeline.CanGroupSelectedItems)); }
        }

        public ICommand UngroupSelectedItemsCommand
        {
            get { return _ungroupSelectedItemsCommand ?? (_ungroupSelectedItemsCommand = new RelayCommand(_timeline.UngroupSelectedItems, _timeline.CanUngroupSelectedItems)); }
        }

        public ICommand UnlinkAudioCommand
        {
            get { return _unlinkAudioCommand ?? (_unlinkAudioCommand = new RelayCommand(_timeline.UnlinkAudio, _timeline.CanUnlinkAnySelected)); }
        }

        /// <summary>
        /// The parameter says whether the transition overlaps fully (true) or by half (false).
        /// </summary>
        public ICommand ChangeTransitionStyleCommand
        {
            get
            {
                // Convert.ToBoolean accepts a bool or a string such as "True". A null parameter
                // converts to false, which means half overlap.
                return _changeTransitionStyleCommand ?? (_changeTransitionStyleCommand =
                    new RelayCommand<object>(fullOverlap => _timeline.ChangeTransitionStyle(Convert.ToBoolean(fullOverlap))));
            }
        }

        /// <summary>
        /// The timeline interface has no call for generating keystroke callouts, so there is no command.
        /// </summary>
        public ICommand GenerateKeystrokesCommand
        {
            get { return null; }
        }

        public ICommand AddAssetToLibraryCommand
        {
            get { return _addAssetToLibraryCommand ?? (_addAssetToLibraryCommand = new RelayCommand(_timeline.AddSelectionToLibrary, _timeline.CanAddSelectionToLibrary)); }
        }

        public ICommand SpeechToTextOnTimelineCommand
        {
            // Differs from the selected-media command below only in the argument passed to
            // SpeechToText, true here. Both share the readiness check.
            get { return _speechToTextOnTimelineCommand ?? (_speechToTextOnTimelineCommand = new RelayCommand(() => _timeline.SpeechToText(true), _timeline.SpeechToTextReady)); }
        }

        public ICommand SpeechToTextOnSelectedMediaCommand
        {
            get { return _speechToTextOnSelectedMediaCommand ?? (_speechToTextOnSelectedMediaCommand = new RelayCommand(() => _timeline.SpeechToText(false), _timeline.SpeechToTextReady)); }
        }

        public ICommand UndoCommand
        {
            // Can-execute reads the cached _canUndo instead of calling the native side.
            // TimelineCommandHistoryChanged keeps that flag current.
            get { return _undoCommand ?? (_undoCommand = new RelayCommand(_timeline.Undo, () => _canUndo)); }
        }

        public ICommand RedoCommand
        {
            get { return _redoCommand ?? (_redoCommand = new RelayCommand(_timeline.Redo, () => _canRedo)); }
        }

        public ICommand ApplySmartFocusCommand
        {
            get { return _applySmartFocusCommand ?? (_applySmartFocusCommand = new RelayCommand(_timeline.ApplySmartFocus, _timeline.CanApplySmartFocus)); }
        }

        public ICommand ApplySmartFocusToTimelineCommand
        {
            get { return _applySmartFocusToTimelineCommand ?? (_applySmartFocusToTimelineCommand = new RelayCommand(_timeline.ApplySmartFocusToTimeline, _timeline.CanApplySmartFocusToTimeline)); }
        }

        public ICommand RemoveAllKeyframesCommand
        {
            get { return _removeAllKeyframesCommand ?? (_removeAllKeyframesCommand = new RelayCommand(_timeline.RemoveAllKeyframes, _timeline.CanRemoveAllKeyframes)); }
        }

        public ICommand RemoveSelectedItemsCommand
        {
            // This command and the two after it pass no can-execute delegate.
            get { return _removeSelectedItemsCommand ?? (_removeSelectedItemsCommand = new RelayCommand(_timeline.RemoveSelectedItems)); }
        }

        public ICommand RemoveAllMarkersCommand
        {
            get { return _removeAllMarkersCommand ?? (_removeAllMarkersCommand = new RelayCommand(_timeline.RemoveAllMarkers)); }
        }

        public ICommand RemoveAllQuizzesCommand
        {
            get { return _removeAllQuizzesCommand ?? (_removeAllQuizzesCommand = new RelayCommand(_timeline.RemoveAllQuizzes)); }
        }

        /// <summary>
        /// Changing a duration needs the new value from a dialog this part does not hold, so there
        /// is no command.
        /// </summary>
        public ICommand ChangeMediaDurationCommand
        {
            get { return null; }
        }

        #endregion

        #region Thumbnails and waveforms

        /// <summary>
        /// Only a request. The image arrives later through TimelineThumbnailLoaded, matched by
        /// media id.
        /// </summary>
        public void UpdateThumbnail(MediaViewModelBase media)
        {
            _timeline.LoadThumbnailForMedia(media.MediaId);
        }

        /// <summary>
        /// A plain clip gets its data from WaveformManager. A group or stitched item recurses into
        /// its own children, so nested hosts are covered level by level. Any other media is left
        /// unchanged.
        /// </summary>
        public void UpdateWaveform(MediaViewModelBase media)
        {
            var clip = media as MediaViewModel;
            if (clip != null)
            {
                clip.WaveformData = WaveformManager.GetWaveformData(clip);
                return;
            }
            var host = media as IMediaListHost;
            if (host != null)
            {
                UpdateAllWaveforms(host);
            }
        }

        /// <summary>
        /// Only a request. The peaks come back through TimelineWaveFormLoaded, keyed by waveform
        /// id.
        /// </summary>
        public void LoadWaveform(ObjectId waveformId)
        {
            _timeline.LoadWaveform(waveformId);
        }

        /// <summary>
        /// Refreshes every waveform WaveformManager holds. The overload below refreshes only one
        /// host's media.
        /// </summary>
        public void UpdateAllWaveforms()
        {
            WaveformManager.UpdateAllWaveforms();
        }

        public void UpdateAllWaveforms(IMediaListHost mediaListHost)
        {
            // Walks a copy of the host's list, because an update could change the collection
            // during the loop.
            foreach (MediaViewModelBase media in MediaProvider.MediaList(mediaListHost.MixerId).ToList())
            {
                UpdateWaveform(media);
            }
        }

        #endregion

        #region Track and mixer events

        private void TimelineMixerAdded(object sender, MixerEventArgs e)
        {
            // The first mixer the native side names, that no group or stitched clip owns, is the
            // timeline's own.
            if (!_rootMixerNamed && MediaProvider.MediaListHostWithMixerId(e.MixerId) == null)
            {
                // Only the first qualifying mixer is taken. Later unowned mixers are ignored while
                // _rootMixerNamed is set.
                MixerId = e.MixerId;
                _rootMixerNamed = true;
            }
        }

        private void TimelineMixerRemoved(object sender, MixerEventArgs e)
        {
            // Clearing the flag lets the next unowned MixerAdded rename the root. MixerId keeps
            // its old value until then.
            if (e.MixerId == MixerId)
            {
                _rootMixerNamed = false;
            }
        }

        /// <summary>
        /// Builds a track view model for a track added to any mixer, the root or a group's. The
        /// track is filed under the mixer id from the event.
        /// </summary>
        private void MixerTrackAdded(object sender, TrackAddedEventArgs e)
        {
            // The cast gives null when no host has this mixer id or the host has no group
            // commands. The track is then built with null.
            var groupCommandProvider = MediaProvider.MediaListHostWithMixerId(e.MixerId) as IGroupCommandProvider;
            var track = new TrackViewModel(this, MediaProvider, MediaManager, TrackProvider, TrackModifier, this,
                                           e.TrackId, e.MixerId, groupCommandProvider)
            {
                TrackName = e.TrackName,
                IsHidden = e.IsHidden,
                IsLocked = e.IsLocked
            };
            // Index and height go to the provider rather than the view model initializer.
            TrackProvider.AddTrack(e.MixerId, track, e.TrackIndex, e.TrackHeight);
        }

        private void MixerTrackRemoved(object sender, TrackEventArgs e)
        {
            // Tracks this class does not know are ignored.
            TrackViewModel track = TrackProvider.GetTrack(e.TrackId);
            if (track == null)
            {
                return;
            }
            // Removed from the provider before disposal, so the lists never hold a disposed track.
            TrackProvider.RemoveTrack(track);
            track.Dispose();
        }

        private void TrackTrackChanged(object sender, TrackChangedEventArgs e)
        {
            TrackViewModel track = TrackProvider.GetTrack(e.TrackId);
            if (track == null)
            {
                return;
            }
            // Reindexing goes through the provider, and only when the index differs. Name and
            // height are copied on every event.
            if (track.TrackIndex != e.TrackIndex)
            {
                TrackProvider.ReindexTrack(track, e.TrackIndex);
            }
            track.TrackName = e.TrackName;
            track.Height = e.TrackHeight;
        }

        private void TrackTrackHiddenChanged(object sender, TrackHiddenChangedEventArgs e)
        {
            // The media on the track are updated even when no TrackViewModel matches the id.
            TrackViewModel track = TrackProvider.GetTrack(e.TrackId);
            if (track != null)
            {
                track.IsHidden = e.IsHidden;
            }
            MediaProvider.SetPropertyOnMediaOnTrack(e.TrackId, MediaProvider.MediaPropertyName.IsHidden, e.IsHidden);
            // Markers and quizzes are recalculated after visibility changes, as they are after
            // media are added or removed.
            MarkerManager.UpdateBlockedMarkers();
            QuizManager.UpdateBlockedQuizzes();
        }

        /// <summary>
        /// Same as the hidden handler, except that markers and quizzes are not recalculated.
        /// </summary>
        private void TrackTrackLockedChanged(object sender, TrackLockedChangedEventArgs e)
        {
            TrackViewModel track = TrackProvider.GetTrack(e.TrackId);
            if (track != null)
            {
                track.IsLocked = e.IsLocked;
            }
            MediaProvider.SetPropertyOnMediaOnTrack(e.TrackId, MediaProvider.MediaPropertyName.IsLocked, e.IsLocked);
        }

        #endregion

        #region Media events

        /// <summary>
        /// Turns a native media add into a view model. It creates the media by type, copies the
        /// event's fields, takes the track's hidden and locked state, files the media under the
        /// track's mixer and then updates dependent managers.
        /// </summary>
        private void TrackMediaAddedToTrack(object sender, MediaAddedToTrackEventArgs e)
        {
            // The track's own mixer decides which list the media joins, either the root's or a
            // group's.
            ObjectId mixerId = TrackProvider.MixerIdOfTrack(e.TrackId);
            MediaViewModelBase media = CreateMedia(e);
            media.MediaId = e.MediaId;
            media.TrackId = e.TrackId;
            media.ParentMixerId = mixerId;
            media.MediaType = e.MediaType;
            media.DisplayName = e.DisplayName;
            media.MediaManager = MediaManager;
            media.Stretch = e.Stretch;
            media.AudioMediaStartTime = e.AudioMediaStartTime;
            media.TransitionStartAdjust = e.TransitionStartAdjust;
            media.TransitionDurationAdjust = e.TransitionDurationAdjust;
            // Start and duration are set in one call.
            media.SetStartTimeAndDuration(e.StartTime, e.Duration);
            // Media added while a project loads do not scroll into view; those added afterwards
            // do.
            media.ScrollIntoViewOnLoaded = !IsLoadingProject;

            TrackViewModel track = TrackProvider.GetTrack(e.TrackId);
            if (track != null)
            {
                // Hidden and locked are otherwise pushed only on track change events, so new media
                // must copy them from their track here.
                media.IsHidden = track.IsHidden;
                media.IsLocked = track.IsLocked;
            }

            // The media is added to the provider before the root track id and stitch times are
            // updated.
            MediaProvider.AddMedia(mixerId, media);
            TrackProvider.UpdateRootTrackId(media, true);
            media.UpdateStitchTimes(e.StitchTimes);

            // Only plain clips are registered for waveforms and get the online flag.
            var clip = media as MediaViewModel;
            if (clip != null)
            {
                WaveformManager.AddMedia(clip);
                clip.IsOnline = e.IsOnline;
            }

            // Markers and quizzes are refreshed for this media, then the blocked state of all
            // markers and quizzes is recalculated.
            MarkerManager.UpdateMarkersForMedia(media);
            QuizManager.UpdateQuizzesForMedia(media);
            MarkerManager.UpdateBlockedMarkers();
            QuizManager.UpdateBlockedQuizzes();
        }

        /// <summary>
        /// Type flags are checked in a fixed order: group, stitched object, transition, then plain
        /// clip. For example, a type carrying both the group and transition bits becomes a
        /// GroupViewModel.
        /// </summary>
        private MediaViewModelBase CreateMedia(MediaAddedToTrackEventArgs e)
        {
            if ((e.MediaType & MediaTypes.Group) != 0)
            {
                // An unnamed group is shown as "Group N", numbered in the order groups are added.
                return new GroupViewModel(this, this, this, this, this, this, KeyframeManager, MediaDragger, MediaProvider,
                                          TrackProvider, TrackModifier, MarkerManager, SnaplineManager, QuizManager)
                {
                    GroupNumber = ++_groupCount
                };
            }
            // The online flag goes to the constructor here. Plain clips get it after insertion
            // instead.
            if ((e.MediaType & MediaTypes.StitchedObject) != 0)
            {
                return new StitchedMediaViewModel(this, this, this, this, this, this, KeyframeManager, MediaDragger, MediaProvider,
                                                  TrackProvider, TrackModifier, MarkerManager, SnaplineManager, QuizManager, e.IsOnline);
            }
            if ((e.MediaType & MediaTypes.Transition) != 0)
            {
                // Unlike groups and stitched media, a transition is built without TrackModifier.
                return new TransitionViewModel(this, this, this, this, this, this, KeyframeManager, MediaDragger, MediaProvider,
                                               TrackProvider, MarkerManager, SnaplineManager, QuizManager)
                {
                    TransitionType = e.TransitionType,
                    TransitionStyle = e.TransitionStyleType
                };
            }
            var clip = new MediaViewModel(this, this, this, this, this, this, KeyframeManager, MediaDragger, MediaProvider,
                                          TrackProvider, MarkerManager, SnaplineManager, QuizManager)
            {
                FadeInTime = e.FadeInTime,
                FadeOutTime = e.FadeOutTime
            };
            // Callouts are numbered in the order they are added, from 1. The counter resets only
            // in TimelineTimelineReset, so after callout 1 is removed the next callout still gets
            // 3 if two were added before.
            if ((e.MediaType & MediaTypes.Callout) != 0)
            {
                clip.CalloutNumber = ++_calloutCount;
            }
            return clip;
        }

        private void TrackMediaRemovedFromTrack(object sender, MediaRemovedFromTrackEventArgs e)
        {
            // Unknown ids are ignored.
            MediaViewModelBase media = MediaProvider.MediaFromId(e.MediaId);
            if (media == null)
            {
                return;
            }
            var clip = media as MediaViewModel;
            if (clip != null)
            {
                // The waveform registration is dropped before the media leaves the provider.
                WaveformManager.RemoveMedia(clip);
            }
            // Uses the parent mixer stored on the media, not a lookup through the track.
            MediaProvider.RemoveMedia(media.ParentMixerId, e.TrackId, e.MediaId);
            TrackProvider.MediaRemoved(media);
            // Disposed only after the provider and the track provider have let go of it, then
            // markers and quizzes are recalculated.
            media.Dispose();
            MarkerManager.UpdateBlockedMarkers();
            QuizManager.UpdateBlockedQuizzes();
        }

        private void TrackMediaMovedToTrack(object sender, MediaMovedToTrackEventArgs e)
        {
            MediaViewModelBase media = MediaProvider.MediaFromId(e.MediaId);
            if (media == null)
            {
                return;
            }
            // The track always changes. The mixer changes only when the destination track belongs
            // to another mixer, for example when the media moves into a group's track.
            ObjectId oldMixerId = media.ParentMixerId;
            ObjectId newMixerId = TrackProvider.MixerIdOfTrack(e.ToTrackId);
            MediaProvider.MoveMediaToNewTrack(media, e.TrackId, e.ToTrackId);
            media.TrackId = e.ToTrackId;
            if (newMixerId != oldMixerId)
            {
                // The provider gets the old mixer id from the media before ParentMixerId is
                // overwritten.
                MediaProvider.MoveMediaToNewMixer(media, oldMixerId, newMixerId);
                media.ParentMixerId = newMixerId;
            }
            // Root track id, markers and quizzes are refreshed after every move, whether or not
            // the mixer changed.
            TrackProvider.UpdateRootTrackId(media, true);
            MarkerManager.UpdateMarkersForMedia(media);
            QuizManager.UpdateQuizzesForMedia(media);
        }

        private void TrackMediaWaveformIdChanged(object sender, MediaWaveformIdEventArgs e)
        {
            var clip = MediaProvider.MediaFromId(e.MediaId) as MediaViewModel;
            if (clip == null)
            {
                return;
            }
            // The clip is removed under its old waveform id and added again under the new one, so
            // the manager never holds it under a stale id.
            WaveformManager.RemoveMedia(clip);
            clip.WaveformId = e.WaveformId;
            WaveformManager.AddMedia(clip);
        }

        private void TimelineMediaSelectionChanged(object sender, MediaSelectionChangedEventArgs e)
        {
            // Selection changes for unknown media are ignored.
            MediaViewModelBase media = MediaProvider.MediaFromId(e.MediaId);
            if (media != null)
            {
                media.IsSelected = e.IsSelected;
            }
        }

        private void TimelineKeyframeSelectionChanged(object sender, KeyframeSelectionChangedEventArgs e)
        {
            MediaViewModelBase media = MediaProvider.MediaFromId(e.MediaId);
            // The keyframe is looked up only when the media exists. Either lookup failing leaves
            // everything unchanged.
            KeyframeViewModel keyframe = media == null ? null : media.KeyframeWithId(e.KeyframeId, e.KeyframeType);
            if (keyframe != null)
            {
                keyframe.IsSelected = e.IsSelected;
            }
        }

        private void TimelineWaveFormLoaded(object sender, WaveFormLoadEventArgs e)
        {
            // The length passed is the end time minus the start time. For example, a start of 100
            // and an end of 400 give 300.
            WaveformManager.SetWaveformData(e.WaveformId, new WaveformData(this, e.Peaks, e.EndTime - e.StartTime));
        }

        private void TimelineThumbnailLoaded(object sender, ThumbnailLoadedEventArgs e)
        {
            // Thumbnails apply only to plain clips. Other media and unknown ids are ignored.
            var clip = MediaProvider.MediaFromId(e.MediaId) as MediaViewModel;
            if (clip != null)
            {
                clip.Thumbnail = e.Thumbnail;
            }
        }

        /// <summary>
        /// A marker's or quiz's thumbnail: the event names the parameter in MediaId.
        /// </summary>
        private void TimelineParameterThumbnailLoaded(object sender, ThumbnailLoadedEventArgs e)
        {
            // Markers are searched first. Quizzes are searched only when no marker has this id.
            ParameterViewModel parameter = MarkerManager.TimelineMarkers.MarkerWithId(e.MediaId);
            if (parameter == null)
            {
                parameter = QuizManager.TimelineQuizzes.QuizWithId(e.MediaId);
            }
            if (parameter != null)
            {
                parameter.Thumbnail = e.Thumbnail;
            }
        }

        #endregion

        #region Caption events

        /// <summary>
        /// Adds the new caption to the clip's own list. The caller then passes it to
        /// CaptionProvider, so the clip is updated before the provider.
        /// </summary>
        private CaptionViewModel CreateCaption(CaptionAddedEventArgs e, MediaViewModel clip)
        {
            var caption = new CaptionViewModel(this, CaptionManager)
            {
                CaptionId = e.KeyframeId,
                ParentCaptionMedia = clip,
                Time = e.Time,
                Text = e.Text
            };
            clip.CaptionList.Add(caption);
            return caption;
        }

        private void TrackCaptionAdded(object sender, CaptionAddedEventArgs e)
        {
            // Captions for unknown media or non-clip media are dropped.
            var clip = MediaProvider.MediaFromId(e.MediaId) as MediaViewModel;
            if (clip != null)
            {
                CaptionProvider.AddCaption(CreateCaption(e, clip));
            }
        }

        /// <summary>
        /// Creates each caption and adds it to its clip, then hands them all to the provider in one
        /// call. Entries without a clip are skipped, and an empty list is still passed.
        /// </summary>
        private void TrackCaptionsAdded(object sender, CaptionsAddedEventArgs e)
        {
            var captions = new List<CaptionViewModel>();
            foreach (CaptionAddedEventArgs added in e.Data)
            {
                var clip = MediaProvider.MediaFromId(added.MediaId) as MediaViewModel;
                if (clip != null)
                {
                    captions.Add(CreateCaption(added, clip));
                }
            }
            CaptionProvider.AddCaptions(captions);
        }

        private void TrackCaptionsRemoved(object sender, CaptionsRemovedEventArgs e)
        {
            foreach (CaptionRemovedEventArgs removed in e.Data)
            {
                var clip = MediaProvider.MediaFromId(removed.MediaId) as MediaViewModel;
                if (clip == null)
                {
                    continue;
                }
                // The caption is removed from the provider only when the clip's list held it, so
                // both stores change together.
                CaptionViewModel caption = clip.CaptionList.FirstOrDefault(x => x.CaptionId == removed.KeyframeId);
                if (caption != null)
                {
                    clip.CaptionList.Remove(caption);
                    CaptionProvider.RemoveCaption(removed.MediaId, removed.KeyframeId);
                }
            }
        }

        #endregion

        #region Timeline events

        private void TimelineDurationChanged(object sender, TimelineDurationEventArgs e)
        {
            // Duration's setter also raises DurationInPixels.
            Duration = e.Duration;
        }

        private void TimelinePlayStateChanged(object sender, TimelinePlayStateEventArgs e)
        {
            IsPlaying = e.IsPlaying;
        }

        private void TimelinePlayHeadChanged(object sender, PlayHeadEventArgs e)
        {
            // Writes the field directly instead of going through CurrentFrame's setter, which
            // would send the position back to the native side through SetPlayHeadPosition.
            _currentFrame = e.Position;
            OnPropertyChanged("CurrentFrame");
        }

        private void TimelineSelectedRangeChanged(object sender, SelectedRangeChangedEventArgs e)
        {
            // SelectionDuration and IsPlayheadSelection are derived from these two values, so they
            // are raised as well.
            _selectionStartFrame = e.StartFrame;
            _selectionEndFrame = e.EndFrame;
            OnPropertyChanged("SelectionStartFrame");
            OnPropertyChanged("SelectionEndFrame");
            OnPropertyChanged("SelectionDuration");
            OnPropertyChanged("IsPlayheadSelection");
        }

        private void TimelinePlayheadSelectorsAttached(object sender, PlayheadSelectorsAttachedEventArgs e)
        {
            _selectionStartAttached = e.StartAttached;
            _selectionEndAttached = e.EndAttached;
            OnPropertyChanged("SelectionStartAttachedToPlayhead");
            OnPropertyChanged("SelectionEndAttachedToPlayhead");
        }

        /// <summary>
        /// Each flag goes through SetState, so only the flags that actually changed raise their
        /// property and event. IsTimelineEnabled raises on every call.
        /// </summary>
        private void TimelineEditingStateChanged(object sender, EditingStateChangedEventArgs e)
        {
            SetState(ref _isAudioEditing, e.AudioEditingState, "IsAudioEditing", IsAudioEditingChanged);
            SetState(ref _isMarkerEditing, e.MarkerEditingState, "IsMarkerEditing", IsMarkerEditingChanged);
            SetState(ref _isCaptionEditing, e.CaptionEditingState, "IsCaptionEditing", IsCaptionEditingChanged);
            // Also decides ScrollIntoViewOnLoaded for media added afterwards.
            SetState(ref _isLoadingProject, e.ProjectLoadingState, "IsLoadingProject", IsLoadingProjectChanged);
            SetState(ref _isTransitionDragging, e.TransitionDraggingState, "IsTransitionDragging", IsTransitionDraggingChanged);
            SetState(ref _isQuizEditing, e.QuizEditingState, "IsQuizEditing", IsQuizEditingChanged);
            IsTimelineEnabled = e.TimelineEnabledState;
        }

        private void TimelineSuppressParameterTextStateChanged(object sender, SuppressParameterTextChangedEventArgs e)
        {
            SetState(ref _isSuppressingParameterTextChanges, e.Suppress, "IsSuppressingParameterTextChanges", IsSuppressingParameterTextChanged);
        }

        private void TimelineBrandNewMediaBeingAddedChanged(object sender, MediaBeingAddedChangedEventArgs e)
        {
            // These two flags pass no event to SetState, so only property notifications are
            // raised.
            SetState(ref _isBrandNewMediaBeingAdded, e.State, "IsBrandNewMediaBeingAdded", null);
        }

        private void TimelineMediaBeingAddedChanged(object sender, MediaBeingAddedChangedEventArgs e)
        {
            SetState(ref _isMediaBeingAdded, e.State, "IsMediaBeingAdded", null);
        }

        private void TimelineHotkeyUpdate(object sender, HotkeyUpdateEventArgs e)
        {
            // Only the extend-frame and split hotkeys are kept; other types are ignored. If a type
            // appears twice, the last one wins.
            foreach (HotkeyEventArgs hotkey in e.HotkeyInfo)
            {
                if (hotkey.HotkeyType == HotkeyType.HotkeyExtendFrame)
                {
                    _extendFrameText = hotkey.HotkeyString;
                    OnPropertyChanged("ExtendFrameText");
                }
                else if (hotkey.HotkeyType == HotkeyType.HotkeySplit)
                {
                    _splitText = hotkey.HotkeyString;
                    OnPropertyChanged("SplitText");
                }
            }
        }

        private void TimelineConfigBoolUpdate(object sender, ConfigBoolUpdateEventArgs e)
        {
            // Every id is cached, even those without a property, so later ConfigValue reads skip
            // the native call.
            _configValues[e.id] = e.value;
            switch (e.id)
            {
                case ConfigType.DrawDoubleSidedWaveforms:
                    OnPropertyChanged("DrawDoubleSidedWaveforms");
                    // Changing the waveform drawing style rebuilds every waveform.
                    UpdateAllWaveforms();
                    break;
                case ConfigType.UseVirtualPanel:
                    OnPropertyChanged("UseVirtualPanel");
                    break;
                case ConfigType.DeferredScrolling:
                    OnPropertyChanged("DeferredScrolling");
                    break;
            }
        }

        /// <summary>
        /// The native side asks which media the speech-to-text should cover; the answer goes back in
        /// the event's Option (UndefinedOption when the user cancels).
        /// </summary>
        private void TimelineSpeechToTextRequest(object sender, SpeechToTextRequestEventArgs e)
        {
            e.Option = new SpeechToTextDialog(IntPtr.Zero).PromptForApplyOption();
        }

        private void TimelineSmartFocusRequest(object sender, SmartFocusRequestEventArgs e)
        {
            // Like the speech-to-text request, the dialog runs inside the handler and its answer
            // is written back into the event's Option.
            e.Option = new SmartFocusDialog(IntPtr.Zero).PromptForApplyOption();
        }

        private void TimelineCommandHistoryChanged(object sender, CommandHistoryEventArgs e)
        {
            // The flags are read by the undo and redo can-execute delegates.
            // InvalidateRequerySuggested makes WPF query them again, so bound controls update.
            _canUndo = e.CanUndo;
            _canRedo = e.CanRedo;
            CommandManager.InvalidateRequerySuggested();
        }

        private void TimelineTimelineReset(object sender, TimelineResetEventArgs e)
        {
            // Clears the providers and managers, then restarts callout and group numbering at 1.
            // MixerId and _rootMixerNamed are kept, so the lists are read again under the same id.
            MediaProvider.ResetAll();
            TrackProvider.ResetAll();
            MarkerManager.ResetAll();
            QuizManager.ResetAll();
            CaptionProvider.ResetAll();
            WaveformManager.ResetAll();
            _calloutCount = 0;
            _groupCount = 0;
            OnPropertyChanged("MediaList");
            OnPropertyChanged("Tracks");
            OnPropertyChanged("TrackInfoDictionary");
        }

        /// <summary>
        /// Avoids invoking the event when it has no subscribers.
        /// </summary>
        private void RaiseEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Placeholder set in the constructor, replaced through MixerId once the root mixer is
        /// named.
        /// </summary>
        private ObjectId _mixerId;
        /// <summary>
        /// Set when the root mixer id is taken, cleared when that mixer is removed.
        /// </summary>
        private bool _rootMixerNamed;
        /// <summary>
        /// Starting zoom of one pixel per frame. The setter keeps it positive.
        /// </summary>
        private double _pixelsPerFrame = 1.0;
        private bool _isZooming;
        private long _duration;
        private bool _isPlaying;
        private long _currentFrame;
        private long _selectionStartFrame;
        private long _selectionEndFrame;
        private bool _selectionStartAttached;
        private bool _selectionEndAttached;
        private bool _isScrollingHorizontally;
        /// <summary>
        /// Cache of native bool config values, filled on first read or by ConfigBoolUpdate.
        /// </summary>
        private readonly Dictionary<ConfigType, bool> _configValues = new Dictionary<ConfigType, bool>();
        private bool _isAudioEditing;
        private bool _isLoadingProject;
        private bool _isTransitionDragging;
        private bool _isMarkerEditing;
        private bool _isCaptionEditing;
        private bool _isSuppressingParameterTextChanges;
        private bool _isBrandNewMediaBeingAdded;
        private bool _isMediaBeingAdded;
        private bool _isQuizEditing;
        /// <summary>
        /// The timeline starts enabled until the first EditingStateChanged arrives.
        /// </summary>
        private bool _isTimelineEnabled = true;
        private string _extendFrameText;
        private string _splitText;
        /// <summary>
        /// Latest undo and redo availability from the command history event.
        /// </summary>
        private bool _canUndo;
        private bool _canRedo;
        /// <summary>
        /// Running counters for callout and group numbers, reset only by a timeline reset.
        /// </summary>
        private long _calloutCount;
        private long _groupCount;
        /// <summary>
        /// Cache for the lazily created commands. Each one is built on the first read of its
        /// property.
        /// </summary>
        private ICommand _groupSelectedItemsCommand;
        private ICommand _ungroupSelectedItemsCommand;
        private ICommand _unlinkAudioCommand;
        private ICommand _changeTransitionStyleCommand;
        private ICommand _addAssetToLibraryCommand;
        private ICommand _speechToTextOnTimelineCommand;
        private ICommand _speechToTextOnSelectedMediaCommand;
        private ICommand _undoCommand;
        private ICommand _redoCommand;
        private ICommand _applySmartFocusCommand;
        private ICommand _applySmartFocusToTimelineCommand;
        private ICommand _removeAllKeyframesCommand;
        private ICommand _removeSelectedItemsCommand;
        private ICommand _removeAllMarkersCommand;
        private ICommand _removeAllQuizzesCommand;

        #endregion
    }
}
