/*
 * Extends the common timeline item with state that only clips show: audio fades, waveform data,
 * callout and effect details, captions, online status and thumbnail. Most setters raise
 * PropertyChanged for the bound view. Derived flags such as IsFadeIn are announced together with
 * the value they come from. Waveform updates leave through the WaveformChanged event rather than a
 * property change. The base class calls UpdateWaveformLayout when the audio start or the audio
 * level keyframes change, and this class forwards each of those calls to the event's subscribers.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// A clip on the timeline (video, audio, image, callout, recording): adds its keyframes,
    /// waveform, thumbnail and effect state to the common media.
    /// </summary>
    public class MediaViewModel : MediaViewModelBase
    {
        public MediaViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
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
            : base(pixelsPerFrameProvider, projectPropertiesProvider, thumbnailProvider, editingStateSignaller,
                   timelineCommandProvider, hotkeyProvider, keyframeModifier, mediaDragger, mediaProvider,
                   trackProvider, markerManager, snaplineManager, quizManager)
        {
            // CaptionList is created once and has a private setter, so HasCaptions can read Count
            // without a null check.
            CaptionList = new ObservableCollection<CaptionViewModel>();
            // Assigned through the EffectNames setter, so a PropertyChanged for EffectNames is
            // raised during construction.
            EffectNames = new ObservableCollection<string>();
        }

        #region Audio

        public long FadeInTime
        {
            get { return _fadeInTime; }
            set
            {
                // Returning on an equal value keeps repeated writes from raising FadeInTime and
                // IsFadeIn again.
                if (_fadeInTime == value)
                {
                    return;
                }
                _fadeInTime = value;
                OnPropertyChanged("FadeInTime");
                // IsFadeIn is computed from FadeInTime, so it is announced here. For example,
                // going from 0 to 30 turns IsFadeIn from false to true.
                OnPropertyChanged("IsFadeIn");
            }
        }

        public long FadeOutTime
        {
            get { return _fadeOutTime; }
            set
            {
                if (_fadeOutTime == value)
                {
                    return;
                }
                _fadeOutTime = value;
                OnPropertyChanged("FadeOutTime");
                // Same pattern as FadeInTime: IsFadeOut is derived, so it is raised along with the
                // time.
                OnPropertyChanged("IsFadeOut");
            }
        }

        public bool IsFadeIn
        {
            // Only a positive time counts as a fade, so 0 and any negative value both read as no
            // fade.
            get { return FadeInTime > 0; }
        }

        public bool IsFadeOut
        {
            get { return FadeOutTime > 0; }
        }

        /// <summary>
        /// The id of the waveform the native side keeps for the clip's audio; 0 for none.
        /// </summary>
        public ObjectId WaveformId
        {
            get { return _waveformId; }
            // Unlike the fade times, this setter has no equality check and raises WaveformId on
            // every write.
            set { _waveformId = value; OnPropertyChanged("WaveformId"); }
        }

        /// <summary>
        /// The peaks of the clip's source audio, handed over by the waveform provider.
        /// </summary>
        public WaveformData WaveformData
        {
            get { return _waveformData; }
            set
            {
                // No PropertyChanged is raised for WaveformData. Listeners learn of new peaks
                // through WaveformChanged, which UpdateWaveformLayout raises.
                _waveformData = value;
                UpdateWaveformLayout();
            }
        }

        /// <summary>
        /// The part of the clip, in frames from its start, that the waveform covers.
        /// </summary>
        public long WaveformStartTime
        {
            // The waveform spans the clip from frame 0 to Duration. Duration includes the
            // transition duration adjustment, so the span grows and shrinks with it.
            get { return 0; }
        }

        public long WaveformEndTime
        {
            get { return Duration; }
        }

        public event EventHandler WaveformChanged;

        public override void UpdateWaveformLayout()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            EventHandler handler = WaveformChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Callouts and effects

        /// <summary>
        /// The number shown after a callout's name, counting callouts in the order they were added.
        /// </summary>
        public long CalloutNumber { get; set; }

        public CalloutType CalloutType
        {
            get { return _calloutType; }
            set { _calloutType = value; OnPropertyChanged("CalloutType"); }
        }

        public bool IsHotspot
        {
            get { return _isHotspot; }
            set { _isHotspot = value; OnPropertyChanged("IsHotspot"); }
        }

        public ObservableCollection<string> EffectNames
        {
            get { return _effectNames; }
            set { _effectNames = value; OnPropertyChanged("EffectNames"); }
        }

        /// <summary>
        /// Whether a transition can be dropped on the clip's edges.
        /// </summary>
        public bool CanHaveTransition
        {
            // Bit test over the clip's type flags. Video|Audio shares no bit with the mask and
            // gives true; any value with the Callout bit set gives false.
            get { return (MediaType & (MediaTypes.Callout | MediaTypes.CaptionObject | MediaTypes.Transition)) == 0; }
        }

        #endregion

        #region Captions and state

        public ObservableCollection<CaptionViewModel> CaptionList { get; private set; }

        public bool HasCaptions
        {
            get { return CaptionList.Count > 0; }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                // The guard makes sure a thumbnail update is requested only on a real change to
                // online, not on every write of true.
                if (_isOnline == value)
                {
                    return;
                }
                _isOnline = value;
                OnPropertyChanged("IsOnline");
                if (_isOnline)
                {
                    // Uses the thumbnail provider stored by the base constructor. Going offline
                    // asks for nothing, so the current Thumbnail stays as it is.
                    _thumbnailProvider.UpdateThumbnail(this);
                }
            }
        }

        public System.Windows.Media.ImageSource Thumbnail
        {
            get { return _thumbnail; }
            set { _thumbnail = value; OnPropertyChanged("Thumbnail"); }
        }

        public bool IsSmartFocusToolTipOpen
        {
            get { return _isSmartFocusToolTipOpen; }
            set { _isSmartFocusToolTipOpen = value; OnPropertyChanged("IsSmartFocusToolTipOpen"); }
        }

        #endregion

        #region Fields

        private long _fadeInTime;
        private long _fadeOutTime;
        private ObjectId _waveformId;
        private WaveformData _waveformData;
        private CalloutType _calloutType;
        private bool _isHotspot;
        private ObservableCollection<string> _effectNames;
        private bool _isOnline;
        private System.Windows.Media.ImageSource _thumbnail;
        private bool _isSmartFocusToolTipOpen;

        #endregion
    }
}
