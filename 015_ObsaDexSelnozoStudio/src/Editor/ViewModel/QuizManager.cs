using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// QuizManager stores a list of all the QuizViewModels in a project and sets the list in the ViewModelProvider
    /// </summary>
    public class QuizManager : ViewModelBase, IDisposable
    {
        private readonly object _dataLock = new object();
        private readonly ITimeline _timeline;
        private readonly ITimelineCommandProvider _timelineCommandProvider;
        private readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        private readonly IEditingStateSignaller _editingStateSignaller;
        private readonly MediaProvider _mediaProvider;

        private ObservableCollection<QuizViewModel> _timelineQuizzes;

        private const double SnapPixelDistance = 10;
        private bool _shouldShowGhostTimelineQuiz;
        private bool _shouldShowGhostMediaQuiz;
        private long _ghostQuizGlobalTime;

        public QuizManager(ITimeline timeline, ITimelineCommandProvider timelineCommandProvider, IPixelsPerFrameProvider pixelsPerFrameProvider, IEditingStateSignaller editingStateSignaller, MediaProvider mediaProvider)
        {
            _timeline = timeline;
            _timelineCommandProvider = timelineCommandProvider;
            _pixelsPerFrameProvider = pixelsPerFrameProvider;
            _editingStateSignaller = editingStateSignaller;
            _mediaProvider = mediaProvider;

            // The collection must exist before the handlers are attached, because every handler
            // reads TimelineQuizzes.
            TimelineQuizzes = new ObservableCollection<QuizViewModel>();

            // Event handling
            _timeline.QuizAddedToTimeline += new EventHandler<ParameterAddedToTimelineEventArgs>(TimelineQuizAddedToTimeline);
            _timeline.QuizRemovedFromTimeline += new EventHandler<ParameterRemovedFromTimelineEventArgs>(TimelineQuizRemovedFromTimeline);
            _timeline.QuizChangedOnTimeline += new EventHandler<ParameterChangedOnTimelineEventArgs>(TimelineQuizChangedOnTimeline);
            _timeline.QuizMovedOnTimeline += new EventHandler<ParameterMovedEventArgs>(TimelineQuizMovedOnTimeline);
            _timeline.QuizAddedToMedia += new EventHandler<ParameterAddedToMediaEventArgs>(TimelineQuizAddedToMedia);
            _timeline.QuizChangedOnMedia += new EventHandler<ParameterChangedOnMediaEventArgs>(TimelineQuizChangedOnMedia);
            _timeline.QuizRemovedFromMedia += new EventHandler<ParameterRemovedFromMediaEventArgs>(TimelineQuizRemovedFromMedia);
            _timeline.QuizMovedOnMedia += new EventHandler<ParameterMovedOnMediaEventArgs>(TimelineQuizMovedOnMedia);
            _timeline.QuizSelectionChanged += new EventHandler<ParameterSelectionChangedEventArgs>(TimelineQuizSelectionChanged);
            _timeline.MediaQuizSelectionChanged += new EventHandler<MediaParameterSelectionChangedEventArgs>(MediaQuizSelectionChanged);
            _pixelsPerFrameProvider.PixelsPerFrameChanged += new EventHandler(PixelsPerFrameProviderPixelsPerFrameChanged);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~QuizManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Unsubscribing stops timeline and provider events from reaching this instance. The
        /// handlers were added with new EventHandler wrappers, but a method-group delegate for the
        /// same target and method compares equal, so removal works.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _timeline.QuizAddedToTimeline -= TimelineQuizAddedToTimeline;
            _timeline.QuizRemovedFromTimeline -= TimelineQuizRemovedFromTimeline;
            _timeline.QuizChangedOnTimeline -= TimelineQuizChangedOnTimeline;
            _timeline.QuizMovedOnTimeline -= TimelineQuizMovedOnTimeline;
            _timeline.QuizAddedToMedia -= TimelineQuizAddedToMedia;
            _timeline.QuizChangedOnMedia -= TimelineQuizChangedOnMedia;
            _timeline.QuizRemovedFromMedia -= TimelineQuizRemovedFromMedia;
            _timeline.QuizMovedOnMedia -= TimelineQuizMovedOnMedia;
            _timeline.QuizSelectionChanged -= TimelineQuizSelectionChanged;
            _timeline.MediaQuizSelectionChanged -= MediaQuizSelectionChanged;
            _pixelsPerFrameProvider.PixelsPerFrameChanged -= PixelsPerFrameProviderPixelsPerFrameChanged;
        }

        public void ResetAll()
        {
            TimelineQuizzes.Clear();
        }

        /// <summary>
        /// Thumbnails are requested at a fixed 80 by 50 pixels.
        /// </summary>
        private void LoadQuizThumbnail(ObjectId quizId)
        {
            const int thumbWidth = 80;
            const int thumbHeight = 50;
            _timeline.LoadThumbnailForMarker(quizId, thumbWidth, thumbHeight);
        }

        /// <summary>
        /// Builds a new collection on each call. It does not follow later changes to
        /// TimelineQuizzes.
        /// </summary>
        public ObservableCollection<QuizViewModel> GetQuizzesForMediaId(ObjectId mediaId)
        {
            var quizzes = new ObservableCollection<QuizViewModel>();
            foreach (var quiz in TimelineQuizzes)
            {
                if (quiz.MediaId == mediaId) quizzes.Add(quiz);
            }
            return quizzes;
        }

        /// <summary>
        /// Recomputes IsBlocked for every quiz so that at each global time only one quiz is
        /// unblocked. Timeline quizzes (MediaId below zero) always take their time from whatever
        /// held it before; otherwise the topmost visible media quiz wins. The result for each
        /// time is cached in the dictionary, so each time is searched only once.
        /// </summary>
        public void UpdateBlockedQuizzes()
        {
            //Dictionary with (quiz.GlobalTime, topmostQuiz) pairs
            var topMostMediaQuizAtTime = new Dictionary<long, QuizViewModel>();
            IMediaListHost rootMediaList = _mediaProvider.RootMediaListHost;
            // With no root media list, nothing is updated, not even IsOnHiddenMedia.
            if (rootMediaList == null) return;
            MediaViewModelBase mediaVM;
            foreach (var quiz in TimelineQuizzes)
            {
                mediaVM = GetMediaFromid(quiz.MediaId);
                if (mediaVM != null)
                {
                    quiz.IsOnHiddenMedia = mediaVM.IsHidden;
                }
                // First update timeline parameters.
                if(quiz.MediaId < 0)
                {
                    //make sure timeline parameters are updated to follow the topmostquiz algorithm
                    if (topMostMediaQuizAtTime.ContainsKey(quiz.GlobalTime) && topMostMediaQuizAtTime[quiz.GlobalTime] != null)
                        topMostMediaQuizAtTime[quiz.GlobalTime].IsBlocked = true;
                    topMostMediaQuizAtTime[quiz.GlobalTime] = quiz;
                }

                if (topMostMediaQuizAtTime.ContainsKey(quiz.GlobalTime))
                    quiz.IsBlocked = topMostMediaQuizAtTime[quiz.GlobalTime] != quiz;
                else
                {
                    // This is the first quiz seen at this time, so the search runs here. It can
                    // return null, and then every quiz at this time ends up blocked.
                    topMostMediaQuizAtTime[quiz.GlobalTime] = FindTopMostMediaQuizAtTime(quiz.GlobalTime, rootMediaList.MixerId);
                    quiz.IsBlocked = topMostMediaQuizAtTime[quiz.GlobalTime] != quiz;
                }
            }

        }

        /// <summary>
        /// Walks visible media from the highest track index down and returns the first quiz at
        /// exactly this time. A group's own quizzes are checked before the media inside it. Returns
        /// null when there is no match.
        /// </summary>
        public QuizViewModel FindTopMostMediaQuizAtTime(long time, ObjectId mixerId)
        {
            foreach (var mediaVmb in from media in _mediaProvider.MediaList(mixerId)
                                     where !media.IsHidden
                                     orderby media.TrackIndex descending
                                     select media)
            {
                // The list is sorted in descending order, so once a TrackIndex of -1 is reached,
                // no later entry has a usable track.
                if (mediaVmb.TrackIndex == -1) break;
                var quiz = GetQuizAtTime(time, mediaVmb.MediaId);
                if (quiz != null) return quiz;
                var groupVM = mediaVmb as GroupViewModel;
                if (groupVM != null)
                {
                    quiz = FindTopMostMediaQuizAtTime(time, groupVM.MixerId);
                    if (quiz != null) return quiz;
                }
            }
            return null;
        }

        public QuizViewModel GetQuizAtTime(long time, ObjectId mediaId)
        {
            return TimelineQuizzes.FirstOrDefault(x => x.MediaId == mediaId && x.GlobalTime == time);
        }

        private void UpdateMediaHostingQuiz(QuizViewModel quizvm)
        {
            MediaViewModelBase uityMediaViewModel = _mediaProvider.MediaFromId(quizvm.MediaId);
            if (uityMediaViewModel != null) uityMediaViewModel.RaiseQuizzesPropertyChanged();
        }

        public ObservableCollection<QuizViewModel> TimelineQuizzes
        {
            get { return _timelineQuizzes; }
            set
            {
                _timelineQuizzes = value;
                OnPropertyChanged("TimelineQuizzes");
            }
        }

        public bool ShouldShowGhostTimelineQuiz
        {
            get { return _shouldShowGhostTimelineQuiz; }
            set
            {
                _shouldShowGhostTimelineQuiz = value;
                OnPropertyChanged("ShouldShowGhostTimelineQuiz");
                // ShouldShowGhostQuiz is derived from both flags, so each setter also raises it.
                OnPropertyChanged("ShouldShowGhostQuiz");
            }
        }

        public bool ShouldShowGhostMediaQuiz
        {
            get { return _shouldShowGhostMediaQuiz; }
            set
            {
                _shouldShowGhostMediaQuiz = value;
                OnPropertyChanged("ShouldShowGhostMediaQuiz");
                OnPropertyChanged("ShouldShowGhostQuiz");
            }
        }

        public bool ShouldShowGhostQuiz
        {
            get { return ShouldShowGhostTimelineQuiz || ShouldShowGhostMediaQuiz; }
        }

        public long GhostQuizGlobalTime
        {
            get { return _ghostQuizGlobalTime; }
            private set
            {
                _ghostQuizGlobalTime = value;
                OnPropertyChanged("GhostQuizGlobalTime");
                // The pixel offset is derived from this time, so it is raised too.
                OnPropertyChanged("GhostQuizGlobalHorizontalPixelOffset");
                OnGhostQuizGlobalTimeChanged(new EventArgs());
            }
        }

        public event EventHandler GhostQuizGlobalTimeChanged;

        protected virtual void OnGhostQuizGlobalTimeChanged(EventArgs e)
        {
            EventHandler handler = GhostQuizGlobalTimeChanged;
            if (handler != null) handler(this, e);
        }

        public double GhostQuizGlobalHorizontalPixelOffset
        {
            // Frames times pixels per frame: 150 frames at 2 pixels per frame is 300 px.
            get { return GhostQuizGlobalTime * _pixelsPerFrameProvider.PixelsPerFrame; }
        }

        public double RightmostQuizPixelOffset
        {
            get
            {
                return RightmostQuiz != null 
                    ? RightmostQuiz.GlobalTime * _pixelsPerFrameProvider.PixelsPerFrame 
                    : 0;
            }
        }

        /// <summary>
        /// The quiz with the greatest GlobalTime. With ties, the stable sort makes the later one
        /// in the collection win. Null when the list is empty, in which case
        /// RightmostQuizPixelOffset is 0.
        /// </summary>
        public QuizViewModel RightmostQuiz
        {
            get
            {
                return TimelineQuizzes.OrderBy(quiz => quiz.GlobalTime).LastOrDefault();
            }
        }

        /// <summary>
        /// Only raises notifications. Both properties are computed on each get.
        /// </summary>
        private void UpdateRightmostQuiz()
        {
            OnPropertyChanged("RightmostQuiz");
            OnPropertyChanged("RightmostQuizPixelOffset");
        }

        public MediaViewModelBase GetMediaFromid(ObjectId mediaId)
        {
            return _mediaProvider.MediaFromId(mediaId);
        }

        /// <summary>
        /// Selection state is applied later, when the timeline raises its selection events.
        /// </summary>
        public void SelectQuiz(ObjectId quizId, bool selected, bool multiple)
        {
            _timeline.SelectQuiz(quizId, selected, multiple);
        }

        public void SelectQuiz(ObjectId mediaId, ObjectId quizId, bool selected, bool multiple)
        {
            _timeline.SelectQuiz(mediaId, quizId, selected, multiple);
        }

        public void ClearQuizSelection()
        {
            _timeline.ClearQuizSelection();
        }

        /// <summary>
        /// Returns a new list, so callers can iterate it while TimelineQuizzes changes.
        /// </summary>
        public List<QuizViewModel> SelectedQuizzes()
        {
            var selectedQuizzes = new List<QuizViewModel>();
            lock (_dataLock)
            {
                selectedQuizzes.AddRange(TimelineQuizzes.Where(quiz => quiz.IsSelected));
            }
            return selectedQuizzes;
        }

        /// <summary>
        /// Quizzes whose media lookup returns null are kept along with quizzes on visible media.
        /// </summary>
        public List<QuizViewModel> QuizzesOnUnhiddenMediaAndTimeline()
        {
            var quizzes = new List<QuizViewModel>();
            quizzes.AddRange(TimelineQuizzes.Where(quiz => GetMediaFromid(quiz.MediaId) == null || !GetMediaFromid(quiz.MediaId).IsHidden));
            return quizzes;
        }

        public void StartQuizDragOnTimeline(ObjectId quizId)
        {
            _timeline.StartQuizDragOnTimeline(quizId);
        }

        public void QuizDragOnTimeline(ObjectId quizId, long newTime)
        {
            _timeline.QuizDragOnTimeline(quizId, newTime);
        }

        public void EndQuizDragOnTimeline(ObjectId quizId)
        {
            _timeline.EndQuizDragOnTimeline(quizId);
        }

        public void StartQuizDragOnMedia(ObjectId mediaId, ObjectId quizId)
        {
            _timeline.StartQuizDragOnMedia(mediaId, quizId);
        }

        public void QuizDragOnMedia(ObjectId mediaId, ObjectId quizId, long newTime)
        {
            _timeline.QuizDragOnMedia(mediaId, quizId, newTime);
        }

        public void EndQuizDragOnMedia(ObjectId mediaId, ObjectId quizId)
        {
            _timeline.EndQuizDragOnMedia(mediaId, quizId);
        }

        /// <summary>
        /// Ends any in-progress rename before a new quiz is added, since the add handlers start
        /// renaming the new quiz. Does nothing unless the signaller reports quiz editing.
        /// </summary>
        private void FinishQuizRenaming()
        {
            if (!_editingStateSignaller.IsQuizEditing) return;
            foreach (QuizViewModel quizVM in TimelineQuizzes)
            {
                if (quizVM.IsRenaming)
                {
                    quizVM.IsRenaming = false;
                }
            }
        }

        public void AddQuizToTimeline(long time)
        {
            FinishQuizRenaming();
            _timeline.AddQuizToTimeline(time);
        }

        public void AddQuizToMedia(long time, ObjectId mediaId)
        {
            FinishQuizRenaming();
            _timeline.AddQuizToMedia(mediaId, time);
        }

        public void AddQuizToTimelineWithSnapping(double globalPixelOffset)
        {
            // At 2 pixels per frame, an offset of 305 px gives 152.5, which rounds to 152.
            long globalTime = Convert.ToInt64(globalPixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            // The pixel snap radius is converted to frames and rounded to the nearest even value.
            // At 4 pixels per frame, 10 / 4 = 2.5 becomes 2 frames. At more than 20 pixels per
            // frame the range rounds to 0, so only an exact frame match snaps. A PixelsPerFrame of
            // zero makes Convert.ToInt64 throw OverflowException.
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            SnapPositionToClosestQuiz(ref globalTime, frameRangeToCheck, false, new List<ObjectId>());
            AddQuizToTimeline(globalTime);
        }

        public void AddQuizToMediaWithSnapping(double relativePixelOffset, MediaViewModelBase mediaVM)
        {
            long relativeTime = Convert.ToInt64(relativePixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            long offsetMediaGlobalStartTime = _mediaProvider.GlobalStartTimeOfMedia(mediaVM, false);

            // Snapping is done in global time so that quizzes on other media and on the timeline
            // are comparable.
            long globalTime = offsetMediaGlobalStartTime + relativeTime;
            SnapPositionToClosestQuiz(ref globalTime, frameRangeToCheck, true, new List<ObjectId> { mediaVM.MediaId });
            // Converts back to media-relative time. With a start of 100, a snapped global time of
            // 128 and a TransitionStartAdjust of 0, the quiz is added at 28.
            AddQuizToMedia(globalTime - offsetMediaGlobalStartTime - mediaVM.TransitionStartAdjust, mediaVM.MediaId);
        }

        public void RemoveQuizFromTimeline(ObjectId quizId)
        {
            _timeline.RemoveQuizFromTimeline(quizId);
        }

        public void RemoveQuizFromMedia(ObjectId mediaId, ObjectId quizId)
        {
            _timeline.RemoveQuizFromMedia(mediaId, quizId);
        }

        public void RemoveAllQuizzes()
        {
            _timeline.RemoveAllQuizzes();
        }

        /// <summary>
        /// Opens the quiz in the quizzing tab.
        /// </summary>
        public void EditQuiz(ObjectId quizId)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(quizId);
            if (quiz != null)
            {
                _timeline.SwitchViewAndEdit(TabViewTypes.TabViewQuizzing, quiz.MediaId, quizId);
            }
        }

        public void StartQuizEditOnTimeline(string control)
        {
            _timeline.StartTextInput(control);
        }

        public void EndQuizEditOnTimeline(string control)
        {
            _timeline.EndTextInput(control);
        }

        /// <summary>
        /// Moves globalTime to the nearest eligible quiz time within plus or minus
        /// frameRangeToCheck, bounds included. If nothing is in range, globalTime is left
        /// unchanged.
        /// </summary>
        public void SnapPositionToClosestQuiz(ref long globalTime, long frameRangeToCheck, bool includeTimelineQuizzes, List<ObjectId> mediaToExclude)
        {
            long globalTimeToCheck = globalTime;
            //Get topmost quizzes by timeStamp from TimelineQuizzes
            List<QuizViewModel> topMostQuizAtTime = (from tempQuiz in QuizzesOnUnhiddenMediaAndTimeline()
                                             group tempQuiz by tempQuiz.GlobalTime into quizGroup
                                             where
                                                 quizGroup.All(
                                                     quiz =>
                                                         (!includeTimelineQuizzes && !quiz.IsTimelineParameter) ||
                                                         (mediaToExclude.Count > 0 && !mediaToExclude.Contains(quiz.MediaId)))
                                             select quizGroup.FirstOrDefault()).ToList();
            // OrderBy is stable, so when two times are equally far away, the one that comes first
            // in TimelineQuizzes order wins.
            var closestQuiz = (from quiz in topMostQuizAtTime
                                 where
                                     quiz.GlobalTime >= globalTimeToCheck - frameRangeToCheck &&
                                     quiz.GlobalTime <= globalTimeToCheck + frameRangeToCheck
                                 orderby Math.Abs(globalTimeToCheck - quiz.GlobalTime)
                                 select quiz).FirstOrDefault();

            if (closestQuiz != null)
                globalTime = closestQuiz.GlobalTime;
        }

        public void SetGhostTimelineQuizGlobalTime(double globalPixelOffset)
        {
            long globalTime = Convert.ToInt64(globalPixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            SnapPositionToClosestQuiz(ref globalTime, frameRangeToCheck, false, new List<ObjectId>());
            GhostQuizGlobalTime = globalTime;
        }

        public void SetGhostMediaQuizGlobalTime(double relativePixelOffset, MediaViewModelBase mediaVM)
        {
            long relativeTime = Convert.ToInt64(relativePixelOffset / _pixelsPerFrameProvider.PixelsPerFrame);
            long frameRangeToCheck = Convert.ToInt64(SnapPixelDistance / _pixelsPerFrameProvider.PixelsPerFrame);
            // The ghost stays in global time, so no media offset is subtracted afterwards.
            long offsetMediaGlobalTime = _mediaProvider.GlobalStartTimeOfMedia(mediaVM, false) + relativeTime;
            SnapPositionToClosestQuiz(ref offsetMediaGlobalTime, frameRangeToCheck, true, new List<ObjectId> { mediaVM.MediaId });
            GhostQuizGlobalTime = offsetMediaGlobalTime;
        }

        public void UpdateQuizzesForMedia(MediaViewModelBase media)
        {
            UpdateQuizzesForMediaRecursively(media);
            // Refreshes parameters over the media's span, from GlobalStartTime to GlobalStartTime
            // + Duration.
            media.UpdateParametersInVisibleRange(media.GlobalStartTime, media.GlobalStartTime + media.Duration, media.ParentMixerId);
        }

        /// <summary>
        /// Global time is parametric time plus the media's global start. Recursing into groups
        /// keeps quizzes on nested media in step when a group moves. This reads the media's own
        /// QuizManager list.
        /// </summary>
        private void UpdateQuizzesForMediaRecursively(MediaViewModelBase media)
        {
            foreach (QuizViewModel quizVM in media.QuizManager.TimelineQuizzes)
            {
                if (quizVM.MediaId == media.MediaId)
                    quizVM.GlobalTime = quizVM.ParametricTime + _mediaProvider.GlobalStartTimeOfMedia(media, false);
            }
            if (media is GroupViewModel)
            {
                var groupViewModel = (GroupViewModel)media;
                foreach (MediaViewModelBase mediaVM in groupViewModel.MediaList)
                {
                    UpdateQuizzesForMediaRecursively(mediaVM);
                }
            }
        }

        void TimelineQuizAddedToTimeline(object sender, ParameterAddedToTimelineEventArgs e)
        {
            var quiz = new QuizViewModel(this, _timelineCommandProvider, _pixelsPerFrameProvider, _editingStateSignaller)
            {
                MediaId = (ObjectId)(-1L),       // -1 means it's a timeline quiz not media quiz
                QuizId = e.ParamId,
                GlobalTime = e.ParamTime,
                ParametricTime = e.ParamTime,
                Text = e.ParamText
            };
            // The quiz must be in the collection before the rightmost and blocked updates,
            // because both read TimelineQuizzes.
            TimelineQuizzes.Add(quiz);
            quiz.StartRenaming();
            LoadQuizThumbnail(e.ParamId);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizRemovedFromTimeline(object sender, ParameterRemovedFromTimelineEventArgs e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            // Renaming is ended before removal so no quiz is left in edit mode after it leaves
            // the list.
            if (quiz.IsRenaming) quiz.IsRenaming = false;
            TimelineQuizzes.Remove(quiz);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizChangedOnTimeline(object sender, ParameterChangedOnTimelineEventArgs  e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            if (quiz == null) return;
            quiz.GlobalTime = quiz.ParametricTime = e.ParamTime;
            quiz.Text = e.ParamText;
            LoadQuizThumbnail(e.ParamId);
        }

        void TimelineQuizMovedOnTimeline(object sender, ParameterMovedEventArgs e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            if (quiz == null) return;
            quiz.GlobalTime = quiz.ParametricTime =  e.ParamTime;
            LoadQuizThumbnail(e.ParamId);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizAddedToMedia(object sender, ParameterAddedToMediaEventArgs e)
        {
            var quiz = new QuizViewModel(this, _timelineCommandProvider, _pixelsPerFrameProvider, _editingStateSignaller)
            {
                MediaId = e.MediaId,
                QuizId = e.ParamId,
                ParametricTime = e.ParamTime,
                GlobalTime = 0,       // set in the next statement
                Text = e.ParamText
            };
            // Global time is the media's start plus the quiz's time within the media.
            quiz.GlobalTime = _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + quiz.ParametricTime;

            TimelineQuizzes.Add(quiz);
            // Tells the hosting media that its quiz list changed, after the add so the new
            // quiz is seen.
            UpdateMediaHostingQuiz(quiz);
            quiz.StartRenaming();
            LoadQuizThumbnail(e.ParamId);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizChangedOnMedia(object sender, ParameterChangedOnMediaEventArgs e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            if (quiz == null) return;
            quiz.ParametricTime = e.ParamTime;
            quiz.GlobalTime =  _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + quiz.ParametricTime;
            quiz.Text = e.ParamText;
            LoadQuizThumbnail(e.ParamId);
        }

        void TimelineQuizRemovedFromMedia(object sender, ParameterRemovedFromMediaEventArgs e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            if (quiz.IsRenaming) quiz.IsRenaming = false;
            TimelineQuizzes.Remove(quiz);
            // Runs after the removal so the hosting media no longer sees the quiz. The removed
            // object still carries its MediaId.
            UpdateMediaHostingQuiz(quiz);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizMovedOnMedia(object sender, ParameterMovedOnMediaEventArgs e)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(e.ParamId);
            if (quiz == null) return;
            quiz.GlobalTime = _mediaProvider.GlobalStartTimeOfMedia(_mediaProvider.MediaFromId(e.MediaId), false) + e.ParamTime;
            // ParametricTime must be set before UpdateQuizzesForMedia, which recomputes GlobalTime
            // from it.
            quiz.ParametricTime = e.ParamTime;
            UpdateQuizzesForMedia(GetMediaFromid(quiz.MediaId));
            LoadQuizThumbnail(e.ParamId);
            UpdateRightmostQuiz();
            UpdateBlockedQuizzes();
        }

        void TimelineQuizSelectionChanged(object sender, ParameterSelectionChangedEventArgs args)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(args.ParamId);
            if (quiz == null) return;
            quiz.IsSelected = args.IsSelected;
        }

        void MediaQuizSelectionChanged(object sender, MediaParameterSelectionChangedEventArgs args)
        {
            QuizViewModel quiz = TimelineQuizzes.QuizWithId(args.ParamId);
            if (quiz == null) return;
            quiz.IsSelected = args.IsSelected;
        }

        /// <summary>
        /// The ghost's time is unchanged, but its pixel position depends on the zoom.
        /// </summary>
        void PixelsPerFrameProviderPixelsPerFrameChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("GhostQuizGlobalHorizontalPixelOffset");
        }
    }
}
