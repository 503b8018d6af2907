namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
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
            None,
            Inside,
            Buffer,
            Outside
        }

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
            PixelsPerFrameProvider = pixelsPerFrameProvider;
            ProjectPropertiesProvider = projectPropertiesProvider;
            ThumbnailProvider = thumbnailProvider;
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
        }

        ~MediaViewModelBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }


        #region Overridable members (shell)

        public virtual string DisplayName { get; set; }
        public virtual double TotalHeight { get { return 0; } }
        public virtual void UpdateVisibleStartTime(bool forceUpdate) { }
        public virtual void UpdateVisibleEndOffset(bool forceUpdate) { }
        public virtual bool IsVisual { get { return false; } }
        public virtual bool IsCamrec { get { return false; } }
        public virtual bool IsTrec { get { return false; } }
        public virtual bool IsCamrecOrTrec { get { return false; } }
        public virtual bool IsVideo { get { return false; } }
        public virtual bool HasAudio { get { return false; } }
        public virtual bool IsCamrecOrVideo { get { return false; } }
        public virtual bool IsCamrecOrVideoOrAudio { get { return false; } }
        public virtual bool IsUnified { get { return false; } }
        protected virtual void stretchChanged() { }
        public virtual void UpdateStitchTimes(System.Collections.Generic.List<double> newStitchTimes) { }
        public virtual void UpdateWaveformLayout() { }
        public virtual bool HasAudioEffect { get; set; }
        protected IThumbnailProvider _thumbnailProvider;

        #endregion

        #region Services

        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }
        public IProjectPropertiesProvider ProjectPropertiesProvider { get; private set; }
        public IThumbnailProvider ThumbnailProvider { get; private set; }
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

        public virtual void OnChildKeyframeTimeChanged(ObjectId keyframeId, KeyframeType keyframeType)
        {
        }

        #endregion

        #region ISectionHeightProvider

        public virtual double BottomSectionHeight
        {
            get { return 0; }
        }

        public virtual double TopSectionHeight
        {
            get { return 0; }
        }

        #endregion
    }
}
