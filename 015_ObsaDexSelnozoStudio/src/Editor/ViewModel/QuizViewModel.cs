/*
 * Provides the view models for items shown on an editing timeline: quizzes, snaplines and
 * stitches. A quiz sits either directly on the timeline (MediaId of zero or less) or on a media
 * item (positive MediaId). QuizViewModel passes selection, dragging, removal and editing to
 * QuizManager, and picks the timeline or media overload from MediaId each time. A drag runs
 * StartDrag, then any number of Drag calls, then EndDrag. Most setters raise a change notification
 * only when the value really changes.
 */
using System.Collections.ObjectModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using System.Windows.Input;
using System.Linq;
using ObsaDex.SelnozoStudio.Editor.Command;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public static class QuizExtensions
    {
        /// <summary>
        /// Scans the collection in order and returns the first quiz whose id equals QuizId by
        /// ObjectId's == operator, or null when none matches.
        /// </summary>
        public static QuizViewModel QuizWithId(this ObservableCollection<QuizViewModel> collec, ObjectId QuizId)
        {
            return collec.FirstOrDefault(x => x.QuizId == QuizId);
        }
    }

    public class QuizViewModel : ParameterViewModel, IDraggableParameter
    {
        private ObjectId _QuizId;
        private bool _isOnHiddenMedia;
        /// <summary>
        /// Holds the time as it was set, without the owning media's transition adjustment.
        /// </summary>
        private long _parametricTime;

        public QuizViewModel(QuizManager quizManager, ITimelineCommandProvider timelineCommandProvider, IPixelsPerFrameProvider pixelsPerFrameProvider, IEditingStateSignaller editingStateSignaller)
            : base(pixelsPerFrameProvider, editingStateSignaller)
        {
            QuizManager = quizManager;
			TimelineCommandProvider = timelineCommandProvider;
        }

        public QuizManager QuizManager { get; private set; }
		public ITimelineCommandProvider TimelineCommandProvider { get; private set; }

		public ObjectId QuizId
        {
            get { return _QuizId; }
            // Unlike the other setters, this one raises the notification even when the id is
            // unchanged.
            set { _QuizId = value; OnPropertyChanged("QuizId"); }
        }

        /// <summary>
        /// Gives the quiz id as the identity the drag system uses for this parameter.
        /// </summary>
        public ObjectId ParameterId { get { return QuizId; } }
        public SnapDragContextType DragContextType { get { return SnapDragContextType.DragQuiz; } }

        public bool IsOnHiddenMedia
        {
            get { return _isOnHiddenMedia; }
            set
            {
                if (_isOnHiddenMedia == value)
                    return;

                _isOnHiddenMedia = value;
                OnPropertyChanged("IsOnHiddenMedia");
            }
        }

        public long ParametricTime
        {
            get
            {
                // Adds the media's TransitionStartAdjust to the stored time. For example, a stored
                // 100 with an adjust of 12 returns 112. With no owner media or no matching media,
                // the stored value is returned as is.
                long parametricTime = _parametricTime;
                MediaViewModelBase ownerVm = MediaVm;
                // Takes two lookups: the manager finds the owner view model, and that owner's
                // MediaProvider then resolves MediaId again.
                MediaViewModelBase mediaVm = ownerVm != null ? ownerVm.MediaProvider.MediaFromId(MediaId) : null;
                if (mediaVm != null)
                    parametricTime += mediaVm.TransitionStartAdjust;
                return parametricTime;
            }
            set
            {
                if (_parametricTime == value)
                    return;

                // The setter stores the value exactly as given, and compares against the
                // unadjusted field.
                _parametricTime = value;
                OnPropertyChanged("ParametricTime");
            }
        }

        public long ParametricTimeNoAdjust
        {
            get
            {
                return _parametricTime;
            }
        }

        /// <summary>
        /// Skips the equality check, so listeners are notified even when the time is already the
        /// same.
        /// </summary>
        public void ForceKeyframeTimeUpdate(long keyframeTime)
        {
            _parametricTime = keyframeTime;
            OnPropertyChanged("ParametricTime");
        }

        private MediaViewModelBase MediaVm
        {
            // Looks the media up again on every access and may return null.
            get { return QuizManager.GetMediaFromid(MediaId); }
        }

        public void StartDrag(bool isDraggingInTray)
        {
            bool multipleSelectionMode = Util.IsMultipleSelectionKeyDown();
            // With the multiple-selection key held, selection is toggled, so a selected quiz
            // becomes deselected. Without it, the quiz is always selected.
            bool isSelected = multipleSelectionMode ? !this.IsSelected : true;
            SetIsSelected(isSelected, multipleSelectionMode);
            // The manager is told the drag has started before the local dragging flags are set.
            QuizManager.StartQuizDragOnTimeline(QuizId);
            IsDragging = true;
            IsDraggingInTray = isDraggingInTray;
        }

        public void Drag(long newTime)
        {
            // A MediaId of zero or less means the quiz lives on the timeline. Any positive value
            // routes the call to that media.
            if (MediaId <= 0)
                QuizManager.QuizDragOnTimeline(QuizId, newTime);
            else
                QuizManager.QuizDragOnMedia(MediaId, QuizId, newTime);
        }

        public void EndDrag()
        {
            QuizManager.EndQuizDragOnTimeline(QuizId);
            IsDragging = false;
            IsDraggingInTray = false;
        }

        public void RemoveQuiz()
        {
            if (MediaId <= 0)
                QuizManager.RemoveQuizFromTimeline(QuizId);
            else
                QuizManager.RemoveQuizFromMedia(MediaId, QuizId);
        }

        /// <summary>
        /// Renaming is disabled: the request is ignored and CanRename reports false.
        /// </summary>
        public override void RequestRename(string newText)
        {
        }

        public override bool CanRename()
        {
            return false;
        }

        public override void StartTextEdit()
        {
            // The manager receives this view model's ToString() text rather than the quiz id.
            QuizManager.StartQuizEditOnTimeline(this.ToString());
        }

        public override void EndTextEdit()
        {
            QuizManager.EndQuizEditOnTimeline(this.ToString());
        }

        public void SetIsSelected(bool selected, bool multiple)
        {
            if (MediaId <= 0)
                QuizManager.SelectQuiz(QuizId, selected, multiple);
            else
                QuizManager.SelectQuiz(MediaId, QuizId, selected, multiple);
        }

        void EditQuiz()
        {
            QuizManager.EditQuiz(QuizId);
        }

        public ICommand EditQuizCommand
        {
            get
            {
                // Builds the command on first access and reuses the cached instance afterwards.
                return _editQuizCommand ?? (_editQuizCommand = new RelayCommand
                    (
                        () => EditQuiz(),
                        () => MediaId <= 0 || (MediaVm != null && !(MediaVm.IsNotEditable))
                    ));
            }
        }

        public ICommand RemoveQuizCommand
        {
            get
            {
                return _removeQuizCommand ?? (_removeQuizCommand = new RelayCommand
                    (
                        () => RemoveQuiz(),
                        () => MediaId <= 0 || (MediaVm != null && !(MediaVm.IsNotEditable))
                    ));
            }
        }

        private ICommand _editQuizCommand;
        private ICommand _removeQuizCommand;
    }

    public class SnaplineViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as true, so a new snapline counts as visible until told otherwise.
        /// </summary>
        bool _isInVisibleRange = true;
        long _globalTime;

        public SnaplineViewModel(SnaplineManager snaplineManager, IPixelsPerFrameProvider pixelsPerFrameProvider)
        {
            SnaplineManager = snaplineManager;
            PixelsPerFrameProvider = pixelsPerFrameProvider;
        }

		public SnaplineManager SnaplineManager { get; private set; }
        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }

        public bool IsInVisibleRange
        {
            get
            {
                return _isInVisibleRange;
            }
            set
            {
                if (_isInVisibleRange == value)
                    return;

                _isInVisibleRange = value;
                OnPropertyChanged("IsInVisibleRange");
            }
        }

        public long GlobalTime
        {
            get
            {
                return _globalTime;
            }
            set
            {
                if (_globalTime == value)
                    return;

                _globalTime = value;
                OnPropertyChanged("GlobalTime");
            }
        }
    }

    public class StitchViewModel : ViewModelBase
    {
        double _stitchTime;

        public StitchViewModel(double time)
        {
            // Goes through the setter. Because the field starts at 0.0, a time of 0 raises no
            // notification.
            StitchTime = time;
        }

        public double StitchTime
        {
            get
            {
                return _stitchTime;
            }
            set
            {
                // Uses an exact double comparison, so even a tiny difference counts as a change.
                if (value == _stitchTime)
                    return;

                _stitchTime = value;
                OnPropertyChanged("StitchTime");
            }
        }
    }
}
