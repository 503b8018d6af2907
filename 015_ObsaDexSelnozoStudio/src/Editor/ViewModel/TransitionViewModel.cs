namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// A transition between two clips, or the ghost of one being dragged onto the timeline.
    /// </summary>
    public class TransitionViewModel : MediaViewModelBase
    {
        public TransitionViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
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
        }

        public TransitionType TransitionType
        {
            get { return _transitionType; }
            set
            {
                _transitionType = value;
                OnPropertyChanged("TransitionType");
                OnPropertyChanged("IsSpanning");
            }
        }

        public TransitionStyle TransitionStyle
        {
            get { return _transitionStyle; }
            set { _transitionStyle = value; OnPropertyChanged("TransitionStyle"); }
        }

        /// <summary>
        /// A transition between two clips, rather than on one clip's edge.
        /// </summary>
        public bool IsSpanning
        {
            get { return TransitionType == TransitionType.Spanning; }
        }

        /// <summary>
        /// Set on the ghost of a dragged transition while it sits where another transition is.
        /// </summary>
        public bool IsReplacingAnotherTransition
        {
            get { return _isReplacingAnotherTransition; }
            set { _isReplacingAnotherTransition = value; OnPropertyChanged("IsReplacingAnotherTransition"); }
        }

        /// <summary>
        /// Whether the left or right half fades out, following the keyframe panel of the clip beside it.
        /// </summary>
        public bool ShouldFadeOutLeftSide
        {
            get { return _shouldFadeOutLeftSide; }
            set { _shouldFadeOutLeftSide = value; OnPropertyChanged("ShouldFadeOutLeftSide"); }
        }

        public bool ShouldFadeOutRightSide
        {
            get { return _shouldFadeOutRightSide; }
            set { _shouldFadeOutRightSide = value; OnPropertyChanged("ShouldFadeOutRightSide"); }
        }

        private TransitionType _transitionType = TransitionType.None;
        private TransitionStyle _transitionStyle;
        private bool _isReplacingAnotherTransition;
        private bool _shouldFadeOutLeftSide;
        private bool _shouldFadeOutRightSide;
    }
}
