/*
 * Connects a native timeline engine to managed subscribers. Private delegate types give the native
 * callback signatures. createDelegates builds a delegate for each field from this class's handler
 * methods and keeps most of them reachable through GCHandles, and the handlers turn native ids,
 * enums and pointers into managed event-args objects before raising the matching public event
 * through its raise_ method. SetBaseProjectManager passes the native project manager to the base
 * class and then calls SetAllCallbackers. Dispose first clears the native callbacks and then frees
 * the handles. The parent gate is held only through a weak reference.
 */
using System;
using System.Collections.Generic;
using BaseTimeline = EditorMediaLib.Timeline.Timeline;
using System.Runtime.InteropServices;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using EditorDataTypes = ObsaDex.SelnozoStudio.EditorDataTypes;
using Size = System.Drawing.Size;
using SWC = System.Windows.Controls;



namespace EditorInterop
{
	public partial class TimelineGate : BaseGate, ITimeline
	{


		#region delegate definitions

        /// <summary>
        /// Each delegate type below matches the signature of one native callback, and
        /// createDelegates binds it to the handler method of the same shape. Parameter order, types
        /// and marshaling attributes must stay in step with the handler and with the native caller,
        /// or arguments will be read at the wrong size or position.
        /// </summary>
        private delegate void TimelineDurationChangedDelegate(long newDuration);
        /// <summary>
        /// MarshalAs I1 makes the bool cross the boundary as one byte, the size of a native C++
        /// bool. Without it the marshaler uses the four-byte Win32 BOOL and reads or writes the
        /// wrong width. Every bool parameter and bool return in these delegate types carries the
        /// same attribute.
        /// </summary>
        private delegate void TimelinePlayStateChangedDelegate([MarshalAs(UnmanagedType.I1)]bool isPlaying);
        /// <summary>
        /// The second argument is a raw pointer into native memory. This and the other delegate
        /// types that carry pointers are declared unsafe for that reason.
        /// </summary>
        unsafe private delegate void MixerAddedDelegate(int mixerId, boost.jf* newReporter);
        private delegate void MixerRemovedDelegate(int mixerId);
        /// <summary>
        /// Positions, durations and frame numbers travel as long, and the handlers copy them into
        /// the event args with no scaling or conversion.
        /// </summary>
        private delegate void PlayHeadChangedDelegate(long position);
        private delegate void SelectedRangeChangedDelegate(long startFrame, long endFrame);
        private delegate void PlayheadSelectorsAttachedDelegate(
            [MarshalAs(UnmanagedType.I1)]bool startAttached,
            [MarshalAs(UnmanagedType.I1)]bool endAttached);
        /// <summary>
        /// The native EditingStateInfo is received by value here, not through a pointer like the
        /// option and vector arguments further down.
        /// </summary>
        private delegate void EditingStateChangedDelegate(
            EditorMediaLib.EditingStateInfo editingStateInfo);
        private delegate void SuppressParameterTextChangedDelegate(
            [MarshalAs(UnmanagedType.I1)]bool suppress);
        private delegate void BrandNewMediaBeingAddedChangedDelegate(
            [MarshalAs(UnmanagedType.I1)]bool state);
        private delegate void MediaBeingAddedChangedDelegate(
            [MarshalAs(UnmanagedType.I1)]bool state);
        private delegate void MediaElementSelectionChangedDelegate(
            int mediaId, 
            [MarshalAs(UnmanagedType.I1)]bool selected);
        private delegate void KeyframeSelectionChangedDelegate(
            int mediaId, 
            int keyframeId, 
            EditorMediaLib.KeyframeType keyframeType,
            [MarshalAs(UnmanagedType.I1)]bool selected);
        /// <summary>
        /// peaks points at peakCount doubles in native memory. The pair is a raw buffer and its
        /// length, so any code that reads peaks must stay inside peakCount elements.
        /// </summary>
        unsafe private delegate void WaveFormLoadedDelegate(
            int waveformId, 
            double startTime, 
            double duration, 
            double* peaks, 
            int peakCount);
        /// <summary>
        /// The thumbnail arrives as an untyped pointer that may be null. ThumbnailLoadedHandler
        /// raises no event in that case.
        /// </summary>
        unsafe private delegate void ThumbnailLoadedDelegate(
            int trackId, 
            int mediaId, 
            void* thumbnail);
        /// <summary>
        /// Unlike ThumbnailLoadedDelegate, this one carries a typed Gdiplus.Bitmap pointer and a
        /// parameter id but no track id.
        /// </summary>
        unsafe private delegate void ParameterThumbnailLoadedDelegate(
            int paramId, 
            Gdiplus.Bitmap* thumbnail);
        private delegate void TimelineZoomRequestDelegate(EditorMediaLib.TimelineZoomRequestType requestType);
        private delegate void ClipSpeedRequestDelegate();
        /// <summary>
        /// Native vectors are passed by pointer rather than marshaled into managed collections, so
        /// the data is read from native memory during the call.
        /// </summary>
        unsafe private delegate void MediaDurationRequestDelegate(std.IntVector* mediaIds);
        unsafe private delegate void HotkeyUpdateDelegate(std.HotkeyInfoVector* hotkeyInfos);
        private delegate void ConfigBoolUpdatedDelegate(CSRenderLib.ConfigType id, [MarshalAs(UnmanagedType.I1)]bool value);
        /// <summary>
        /// The bool result goes back to native code as one byte. The option is passed by pointer so
        /// that the managed handler can write a changed value back into the caller's memory before
        /// returning.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe private delegate bool SpeechToTextRequestDelegate(EditorMediaLib.SpeechToText.SpeechToTextOption* option);
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe private delegate bool SmartFocusRequestDelegate(EditorMediaLib.SmartFocus.SmartFocusOption* option);
        private delegate void DoubleClickOnMediaDelegate(int mediaId);
        /// <summary>
        /// Callbacks that add an item carry their text as std.NarrowString, while the callbacks
        /// that change one use std.WideString, so the two kinds need different string conversions.
        /// </summary>
        unsafe private delegate void MarkerAddedToTimelineDelegate(int markerID, long position, std.NarrowString* text);
        private delegate void MarkerRemovedFromTimelineDelegate(int markerId);
        unsafe private delegate void MarkerChangedDelegate(int markerId, long position, std.WideString* text);
        private delegate void MarkerMovedDelegate(int markerId, long position);
        unsafe private delegate void MarkerAddedToMediaDelegate(int mediaId, int markerID, long position, std.NarrowString* text);
        private delegate void MarkerRemovedFromMediaDelegate(int mediaId, int markerId);
        unsafe private delegate void MarkerChangedOnMediaDelegate(int mediaId, int markerId, long position, std.WideString* text);
        private delegate void MarkerMovedOnMediaDelegate(int mediaId, int markerId, long position);
        private delegate void MarkerSelectionChangedDelegate(int markerId, [MarshalAs(UnmanagedType.I1)]bool selected);
        private delegate void MediaMarkerSelectionChangedDelegate(int mediaId, int markerId, [MarshalAs(UnmanagedType.I1)]bool selected);
        /// <summary>
        /// The quiz delegate types follow the marker ones argument for argument, including narrow
        /// text when an item is added and wide text when it is changed.
        /// </summary>
        unsafe private delegate void QuizAddedToTimelineDelegate(int quizID, long position, std.NarrowString* text);
        unsafe private delegate void QuizAddedToMediaDelegate(int mediaId, int quizID, long position, std.NarrowString* text);
        private delegate void QuizMovedDelegate(int quizId, long position);
        private delegate void QuizMovedOnMediaDelegate(int mediaId, int quizId, long position);
        private delegate void QuizRemovedFromTimelineDelegate(int quizId);
        unsafe private delegate void QuizChangedDelegate(int quizId, long position, std.WideString* text);
        private delegate void QuizRemovedFromMediaDelegate(int mediaId, int quizId);
        unsafe private delegate void QuizChangedOnMediaDelegate(int mediaId, int quizId, long position, std.WideString* text);
        private delegate void QuizSelectionChangedDelegate(int quizId, [MarshalAs(UnmanagedType.I1)]bool selected);
        private delegate void MediaQuizSelectionChangedDelegate(int mediaId, int quizId, [MarshalAs(UnmanagedType.I1)]bool selected);
        private delegate void CommandHistoryChangedDelegate(
            [MarshalAs(UnmanagedType.I1)]bool canUndo, [MarshalAs(UnmanagedType.I1)]bool canRedo);
        /// <summary>
        /// The native error enum is translated member by member in CopyPasteErrorHandler instead of
        /// being cast.
        /// </summary>
        private delegate void CopyPasteErrorDelegate(EditorMediaLib.CopyPasteErrorType errorType);

		#endregion


        #region data members

        /// <summary>
        /// Callback function pointer
        /// </summary>
        private TimelineDurationChangedDelegate _timelineDurationChangedDelegate;
        /// <summary>
        /// Each of these fields holds a delegate instance built in createDelegates for as long as
        /// this gate is reachable. A function pointer made from a marshaled delegate is not seen by
        /// the garbage collector, so some managed reference has to keep the delegate alive for
        /// native calls to stay valid.
        /// </summary>
        private TimelinePlayStateChangedDelegate _timelinePlayStateChangedDelegate;
        private MixerAddedDelegate _mixerAddedDelegate;
        private MixerRemovedDelegate _mixerRemovedDelegate;
        private PlayHeadChangedDelegate _playheadChangedDelegate;
        private SelectedRangeChangedDelegate _selectedRangeChangedDelegate;
        private PlayheadSelectorsAttachedDelegate _playheadSelectorsAttachedDelegate;
        private EditingStateChangedDelegate _editingStateChangedDelegate;
        private SuppressParameterTextChangedDelegate _suppressParameterTextChangedDelegate;
        private BrandNewMediaBeingAddedChangedDelegate _brandNewMediaBeingAddedChangedDelegate;
        private MediaBeingAddedChangedDelegate _mediaBeingAddedChangedDelegate;
        private MediaElementSelectionChangedDelegate _mediaElementSelectionChangedDelegate;
        private KeyframeSelectionChangedDelegate _keyframeSelectionChangedDelegate;
        private WaveFormLoadedDelegate _waveFormLoadedDelegate;
        private ThumbnailLoadedDelegate _thumbnailLoadedDelegate;
        private ParameterThumbnailLoadedDelegate _parameterThumbnailLoadedDelegate;
        private TimelineZoomRequestDelegate _timelineZoomRequestDelegate;
        private ClipSpeedRequestDelegate _clipSpeedRequestDelegate;
        private MediaDurationRequestDelegate _mediaDurationRequestDelegate;
        private HotkeyUpdateDelegate _hotkeyUpdateDelegate;
        private ConfigBoolUpdatedDelegate _configBoolUpdateDelegate;
        private SpeechToTextRequestDelegate _speechToTextRequestDelegate;
        private SmartFocusRequestDelegate _smartFocusRequestDelegate;
        private DoubleClickOnMediaDelegate _doubleClickOnMediaDelegate;
        private MarkerAddedToTimelineDelegate _markerAddedToTimelineDelegate;
        private MarkerRemovedFromTimelineDelegate _markerRemovedFromTimelineDelegate;
        private MarkerChangedDelegate _markerChangedDelegate;
        private MarkerMovedDelegate _markerMovedDeletegate;
        private MarkerAddedToMediaDelegate _markerAddedToMediaDelegate;
        private MarkerRemovedFromMediaDelegate _markerRemovedFromMediaDelegate;
        private MarkerChangedOnMediaDelegate _markerChangedOnMediaDelegate;
        private MarkerMovedOnMediaDelegate _markerMovedOnMediaDelegate;
        private MarkerSelectionChangedDelegate _markerSelectionChangedDelegate;
        private MediaMarkerSelectionChangedDelegate _mediaMarkerSelectionChangedDelegate;
        private QuizAddedToTimelineDelegate _quizAddedToTimelineDelegate;
        private QuizAddedToMediaDelegate _quizAddedToMediaDelegate;
        private QuizMovedDelegate _quizMovedDeletegate;
        private QuizMovedOnMediaDelegate _quizMovedOnMediaDelegate;
        private QuizRemovedFromTimelineDelegate _quizRemovedFromTimelineDelegate;
        private QuizChangedDelegate _quizChangedDelegate;
        private QuizRemovedFromMediaDelegate _quizRemovedFromMediaDelegate;
        private QuizChangedOnMediaDelegate _quizChangedOnMediaDelegate;
        private QuizSelectionChangedDelegate _quizSelectionChangedDelegate;
        private MediaQuizSelectionChangedDelegate _mediaQuizSelectionChangedDelegate;
        private CommandHistoryChangedDelegate _commandHistoryChangedDelegate;
        private CopyPasteErrorDelegate _copyPasteErrorDelegate;

        /// <summary>
        /// GCHandle list used to pin the garbage collected callback delegates via GCHandle 
        /// </summary>
        private IList<GCHandle> _GCHandleList;


        #region Information about objects owned by and object in timeline

        // weak ref to parent base GATE
        WeakReference _BaseStarGate = null;

        #endregion (Information about objects owned by and object in timeline)

        #endregion // data members


        /// <summary>
        /// TimelineGate Constructor
        /// </summary>
        /// <param name="baseStarGate">Composite interface implmented by StarGate</param>
        public TimelineGate(BaseStarGate baseStarGate) 
        { 
            // initializeSucceeded becomes true only after every step in the try block has run.
            // This lets the finally block tell a finished construction from one that threw
            // partway.
            bool initializeSucceeded = false;
            try
            {
                // The list must exist before createDelegates runs, because that method adds
                // GCHandles to it.
                _GCHandleList = new List<GCHandle>();
                // A WeakReference does not stop the StarGate from being collected, so this gate
                // never extends its parent's lifetime. Its Target can read null once the parent is
                // gone.
                _BaseStarGate = new WeakReference(baseStarGate);
                // This builds the delegates and their handles only. The constructor itself hands
                // nothing to native code; that happens when SetBaseProjectManager calls
                // SetAllCallbackers.
                createDelegates();
                initializeSucceeded = true;
            }
            finally
            {
                // If any step above threw, the base part is disposed here. The exception then
                // keeps propagating, since the finally block has no catch.
                if (!initializeSucceeded)
                {
                    base.Dispose(true);
                }
            }
        }
        
        /// <summary>
        /// Both branches reach the same cleanup. The disposing path goes through cleanResources,
        /// which only forwards to cleanUnmanagedResources, while the finalizer path calls
        /// cleanUnmanagedResources directly. Either way the base class is then disposed with the
        /// same flag.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.I1)]bool disposing) 
        { 
            if(disposing)
            {
                // free managed resources
                try
                {
                    cleanResources();
                }
                finally
                {
                    // base.Dispose sits in a finally block so the base cleanup still runs when
                    // clearing callbacks or freeing handles throws. The exception still propagates
                    // afterwards.
                    base.Dispose(true); 
                }
            }
            else
            {
                // free unmanaged resources
                try
                {
                    // The finalizer path tries the same callback clearing and handle release as
                    // the disposing path.
                    cleanUnmanagedResources();
                }
                finally
                {
                    base.Dispose(false); 
                }
            }
        }

        /// <summary>
        /// Adds no managed-only work of its own, so the disposing path reaches exactly the same
        /// cleanup as the finalizer path.
        /// </summary>
        private void cleanResources()
        {
            // free unmanaged resources
            cleanUnmanagedResources();
        }

        /// <summary>
        /// Order matters here. Native code is first asked to drop its callbacks, and only then are
        /// the handles released that keep the delegates reachable. This way no native caller is
        /// left holding a function pointer into a delegate the collector may have reclaimed.
        /// </summary>
        private  void cleanUnmanagedResources()
        {
            CleanUpAllCallbackers();


            // free pinned callback delegates via GCHandle list
            int i = 0;
            // The Count check stops the do-while from indexing an empty list, because a do-while
            // runs its body once before testing. With three handles, i takes the values 0, 1 and
            // 2, and the loop ends when ++i reaches 3.
            if(0 < _GCHandleList.Count)  do
            {
                GCHandle gcHandle = _GCHandleList[i];
                // Free releases the handle, so the delegate can be collected once nothing else,
                // such as its field in this gate, still refers to it.
                gcHandle.Free();
            }
            while(++i < _GCHandleList.Count);
        }

        /// <summary>
        /// CleanUpAllCallbackers - clears all pending callback delegates.
        /// </summary>
        unsafe private void CleanUpAllCallbackers()
        {
            // With no project manager, all sixteen Clear calls below are skipped, and only the
            // handle release in cleanUnmanagedResources remains.
            if(null != getProjectManager())
            {
                // Each call clears the callbacks of one native reporter or behavior. A callback
                // group added on the registration side in SetAllCallbackers needs a matching Clear
                // call added to this list.
                ClearTimelineReporterCallbacks();
                ClearWaveFormLoaderCacheCallbacks();
                ClearThumbnailLoaderCallbacks();
                ClearPlayheadReporterCallbacks();
                ClearPlayStateReporterCallbacks();
                ClearCommandHistoryReporterCallbacks();
                ClearTimelineZoomBehaviorCallbacks();
                ClearClipSpeedBehaviorCallbacks();
                ClearExtendFrameBehaviorCallbacks();
                ClearSpeechToTextBehaviorCallbacks();
                ClearSmartFocusBehaviorCallbacks();
                ClearTimelineMarkerReporterCallbacks();
                ClearTimelineQuizReporterCallbacks();
                ClearDoubleClickOnMediaCallbacks();
                ClearConfigBehaviorCallbacks();
                ClearClipboardBehaviorCallbacks();
            }
        }




        /// <summary>
        /// The pointer is handed unchanged to the base class, then the callbacks go to it; the Clear*
        /// calls in CleanUpAllCallbackers depend on it through getProjectManager.
        /// </summary>
        unsafe public virtual void SetBaseProjectManager(void* projectManger)
        {
            base.SetProjectManager(projectManger);
            SetAllCallbackers();
        }


        /// <summary>
        /// Raises TimelineReset on the managed side only. Nothing is sent to native code, and
        /// subscribers get a new args object with no data set.
        /// </summary>
        public virtual void ResetTimeline()
        {
            TimelineResetEventArgs args = new TimelineResetEventArgs();
            raise_TimelineReset(this, args);
        }

        public virtual void AddTrack()
        {
        }

        /// <summary>
        /// Reads an integer setting through Engine.Query, naming the native interface and method as
        /// strings. The compiler cannot check those names, so they must match the native side
        /// exactly.
        /// </summary>
        public virtual int GetIntConfigValue(EditorDataTypes.ConfigType id)
        {
            // The cast keeps the enum's underlying number, so EditorDataTypes.ConfigType and
            // CSRenderLib.ConfigType must give each setting the same value.
            // ConfigBoolUpdatedHandler relies on the same match in the other direction.
            return Engine.Query<int>("IConfigBehavior", "getIntConfigValue", (CSRenderLib.ConfigType) id);
        }


        /// <summary>
        /// Every event below follows one pattern: a virtual event plus a protected virtual raise_
        /// method that calls it only when it has subscribers. Raising an event with no subscribers
        /// does nothing, and the handlers in this file always pass this as the sender.
        /// </summary>
        public virtual event EventHandler<TimelineResetEventArgs> TimelineReset;
        protected virtual void raise_TimelineReset(object sender, TimelineResetEventArgs e)
        {
            if (TimelineReset != null)
                TimelineReset(sender, e);
        }
        public virtual event EventHandler<TimelineDurationEventArgs> TimelineDurationChanged;
        protected virtual void raise_TimelineDurationChanged(object sender, TimelineDurationEventArgs e)
        {
            if (TimelineDurationChanged != null)
                TimelineDurationChanged(sender, e);
        }
        public virtual event EventHandler<TimelinePlayStateEventArgs> TimelinePlayStateChanged;
        protected virtual void raise_TimelinePlayStateChanged(object sender, TimelinePlayStateEventArgs e)
        {
            if (TimelinePlayStateChanged != null)
                TimelinePlayStateChanged(sender, e);
        }
        /// <summary>
        /// MixerAdded and MixerRemoved share MixerEventArgs, so subscribers tell the two apart only
        /// by which event they listen to.
        /// </summary>
        public virtual event EventHandler<MixerEventArgs> MixerAdded;
        protected virtual void raise_MixerAdded(object sender, MixerEventArgs e)
        {
            if (MixerAdded != null)
                MixerAdded(sender, e);
        }
        public virtual event EventHandler<MixerEventArgs> MixerRemoved;
        protected virtual void raise_MixerRemoved(object sender, MixerEventArgs e)
        {
            if (MixerRemoved != null)
                MixerRemoved(sender, e);
        }
        /// <summary>
        /// PlayHeadChanged receives the position exactly as native code reported it, with no
        /// rounding or clamping on the way.
        /// </summary>
        public virtual event EventHandler<PlayHeadEventArgs> PlayHeadChanged;
        protected virtual void raise_PlayHeadChanged(object sender, PlayHeadEventArgs e)
        {
            if (PlayHeadChanged != null)
                PlayHeadChanged(sender, e);
        }
        public virtual event EventHandler<SelectedRangeChangedEventArgs> SelectedRangeChanged;
        protected virtual void raise_SelectedRangeChanged(object sender, SelectedRangeChangedEventArgs e)
        {
            if (SelectedRangeChanged != null)
                SelectedRangeChanged(sender, e);
        }
        public virtual event EventHandler<PlayheadSelectorsAttachedEventArgs> PlayheadSelectorsAttached;
        protected virtual void raise_PlayheadSelectorsAttached(object sender, PlayheadSelectorsAttachedEventArgs e)
        {
            if (PlayheadSelectorsAttached != null)
                PlayheadSelectorsAttached(sender, e);
        }
        public virtual event EventHandler<EditingStateChangedEventArgs> EditingStateChanged;
        protected virtual void raise_EditingStateChanged(object sender, EditingStateChangedEventArgs e)
        {
            if (EditingStateChanged != null)
                EditingStateChanged(sender, e);
        }
        public virtual event EventHandler<SuppressParameterTextChangedEventArgs> SuppressParameterTextStateChanged;
        protected virtual void raise_SuppressParameterTextStateChanged(object sender, SuppressParameterTextChangedEventArgs e)
        {
            if (SuppressParameterTextStateChanged != null)
                SuppressParameterTextStateChanged(sender, e);
        }
        /// <summary>
        /// BrandNewMediaBeingAddedChanged and MediaBeingAddedChanged share one args type that
        /// carries only a State flag.
        /// </summary>
        public virtual event EventHandler<MediaBeingAddedChangedEventArgs> BrandNewMediaBeingAddedChanged;
        protected virtual void raise_BrandNewMediaBeingAddedChanged(object sender, MediaBeingAddedChangedEventArgs e)
        {
            if (BrandNewMediaBeingAddedChanged != null)
                BrandNewMediaBeingAddedChanged(sender, e);
        }
        public virtual event EventHandler<MediaBeingAddedChangedEventArgs> MediaBeingAddedChanged;
        protected virtual void raise_MediaBeingAddedChanged(object sender, MediaBeingAddedChangedEventArgs e)
        {
            if (MediaBeingAddedChanged != null)
                MediaBeingAddedChanged(sender, e);
        }
        /// <summary>
        /// MediaSelectionChanged reports one media item and its new selection flag per call, so
        /// selecting several items raises it once for each callback native code makes.
        /// </summary>
        public virtual event EventHandler<MediaSelectionChangedEventArgs> MediaSelectionChanged;
        protected virtual void raise_MediaSelectionChanged(object sender, MediaSelectionChangedEventArgs e)
        {
            if (MediaSelectionChanged != null)
                MediaSelectionChanged(sender, e);
        }
        public virtual event EventHandler<KeyframeSelectionChangedEventArgs> KeyframeSelectionChanged;
        protected virtual void raise_KeyframeSelectionChanged(object sender, KeyframeSelectionChangedEventArgs e)
        {
            if (KeyframeSelectionChanged != null)
                KeyframeSelectionChanged(sender, e);
        }
        public virtual event EventHandler<WaveFormLoadEventArgs> WaveFormLoaded;
        protected virtual void raise_WaveFormLoaded(object sender, WaveFormLoadEventArgs e)
        {
            if (WaveFormLoaded != null)
                WaveFormLoaded(sender, e);
        }
        public virtual event EventHandler<ThumbnailLoadedEventArgs> ThumbnailLoaded;
        protected virtual void raise_ThumbnailLoaded(object sender, ThumbnailLoadedEventArgs e)
        {
            if (ThumbnailLoaded != null)
                ThumbnailLoaded(sender, e);
        }
        /// <summary>
        /// ParameterThumbnailLoaded reuses ThumbnailLoadedEventArgs. For this event TrackId is
        /// always zero and MediaId holds the parameter id, as ParameterThumbnailLoadedHandler sets
        /// them.
        /// </summary>
        public virtual event EventHandler<ThumbnailLoadedEventArgs> ParameterThumbnailLoaded;
        protected virtual void raise_ParameterThumbnailLoaded(object sender, ThumbnailLoadedEventArgs e)
        {
            if (ParameterThumbnailLoaded != null)
                ParameterThumbnailLoaded(sender, e);
        }
        public virtual event EventHandler<TimelineZoomRequestEventArgs> TimelineZoomRequest;
        protected virtual void raise_TimelineZoomRequest(object sender, TimelineZoomRequestEventArgs e)
        {
            if (TimelineZoomRequest != null)
                TimelineZoomRequest(sender, e);
        }
        public virtual event EventHandler<ClipSpeedRequestEventArgs> ClipSpeedRequest;
        protected virtual void raise_ClipSpeedRequest(object sender, ClipSpeedRequestEventArgs e)
        {
            if (ClipSpeedRequest != null)
                ClipSpeedRequest(sender, e);
        }
        public virtual event EventHandler<MediaDurationRequestEventArgs> MediaDurationRequest;
        protected virtual void raise_MediaDurationRequest(object sender, MediaDurationRequestEventArgs e)
        {
            if (MediaDurationRequest != null)
                MediaDurationRequest(sender, e);
        }
        public virtual event EventHandler<HotkeyUpdateEventArgs> HotkeyUpdate;
        protected virtual void raise_HotkeyUpdate(object sender, HotkeyUpdateEventArgs e)
        {
            if (HotkeyUpdate != null)
                HotkeyUpdate(sender, e);
        }
        public virtual event EventHandler<ConfigBoolUpdateEventArgs> ConfigBoolUpdate;
        protected virtual void raise_ConfigBoolUpdate(object sender, ConfigBoolUpdateEventArgs e)
        {
            if (ConfigBoolUpdate != null)
                ConfigBoolUpdate(sender, e);
        }
        public virtual event EventHandler<SpeechToTextRequestEventArgs> SpeechToTextRequest;
        protected virtual void raise_SpeechToTextRequest(object sender, SpeechToTextRequestEventArgs e)
        {
            if (SpeechToTextRequest != null)
                SpeechToTextRequest(sender, e);
        }
        public virtual event EventHandler<SmartFocusRequestEventArgs> SmartFocusRequest;
        protected virtual void raise_SmartFocusRequest(object sender, SmartFocusRequestEventArgs e)
        {
            if (SmartFocusRequest != null)
                SmartFocusRequest(sender, e);
        }
        public virtual event EventHandler<DoubleClickOnMediaEventArgs> DoubleClickOnMedia;
        protected virtual void raise_DoubleClickOnMedia(object sender, DoubleClickOnMediaEventArgs e)
        {
            if (DoubleClickOnMedia != null)
                DoubleClickOnMedia(sender, e);
        }
        /// <summary>
        /// Marker and quiz events share the Parameter* args types, so the same subscriber code can
        /// serve both. The item id lands in ParamId, the owning media id in MediaId for
        /// media-scoped events, and the position in ParamTime.
        /// </summary>
        public virtual event EventHandler<ParameterAddedToTimelineEventArgs> MarkerAddedToTimeline;
        protected virtual void raise_MarkerAddedToTimeline(object sender, ParameterAddedToTimelineEventArgs e)
        {
            if (MarkerAddedToTimeline != null)
                MarkerAddedToTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterRemovedFromTimelineEventArgs> MarkerRemovedFromTimeline;
        protected virtual void raise_MarkerRemovedFromTimeline(object sender, ParameterRemovedFromTimelineEventArgs e)
        {
            if (MarkerRemovedFromTimeline != null)
                MarkerRemovedFromTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterChangedOnTimelineEventArgs> MarkerChangedOnTimeline;
        protected virtual void raise_MarkerChangedOnTimeline(object sender, ParameterChangedOnTimelineEventArgs e)
        {
            if (MarkerChangedOnTimeline != null)
                MarkerChangedOnTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterMovedEventArgs> MarkerMovedOnTimeline;
        protected virtual void raise_MarkerMovedOnTimeline(object sender, ParameterMovedEventArgs e)
        {
            if (MarkerMovedOnTimeline != null)
                MarkerMovedOnTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterAddedToMediaEventArgs> MarkerAddedToMedia;
        protected virtual void raise_MarkerAddedToMedia(object sender, ParameterAddedToMediaEventArgs e)
        {
            if (MarkerAddedToMedia != null)
                MarkerAddedToMedia(sender, e);
        }
        public virtual event EventHandler<ParameterRemovedFromMediaEventArgs> MarkerRemovedFromMedia;
        protected virtual void raise_MarkerRemovedFromMedia(object sender, ParameterRemovedFromMediaEventArgs e)
        {
            if (MarkerRemovedFromMedia != null)
                MarkerRemovedFromMedia(sender, e);
        }
        public virtual event EventHandler<ParameterChangedOnMediaEventArgs> MarkerChangedOnMedia;
        protected virtual void raise_MarkerChangedOnMedia(object sender, ParameterChangedOnMediaEventArgs e)
        {
            if (MarkerChangedOnMedia != null)
                MarkerChangedOnMedia(sender, e);
        }
        public virtual event EventHandler<ParameterMovedOnMediaEventArgs> MarkerMovedOnMedia;
        protected virtual void raise_MarkerMovedOnMedia(object sender, ParameterMovedOnMediaEventArgs e)
        {
            if (MarkerMovedOnMedia != null)
                MarkerMovedOnMedia(sender, e);
        }
        public virtual event EventHandler<ParameterSelectionChangedEventArgs> MarkerSelectionChanged;
        protected virtual void raise_MarkerSelectionChanged(object sender, ParameterSelectionChangedEventArgs e)
        {
            if (MarkerSelectionChanged != null)
                MarkerSelectionChanged(sender, e);
        }
        public virtual event EventHandler<MediaParameterSelectionChangedEventArgs> MediaMarkerSelectionChanged;
        protected virtual void raise_MediaMarkerSelectionChanged(object sender, MediaParameterSelectionChangedEventArgs e)
        {
            if (MediaMarkerSelectionChanged != null)
                MediaMarkerSelectionChanged(sender, e);
        }

        public virtual event EventHandler<DraggingToTimelineTransitionChangedEventArgs> DraggingToTimelineTransitionChanged;
        protected virtual void raise_DraggingToTimelineTransitionChanged(object sender, DraggingToTimelineTransitionChangedEventArgs e)
        {
            if (DraggingToTimelineTransitionChanged != null)
                DraggingToTimelineTransitionChanged(sender, e);
        }
        public virtual event EventHandler<ParameterAddedToTimelineEventArgs> QuizAddedToTimeline;
        protected virtual void raise_QuizAddedToTimeline(object sender, ParameterAddedToTimelineEventArgs e)
        {
            if (QuizAddedToTimeline != null)
                QuizAddedToTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterAddedToMediaEventArgs> QuizAddedToMedia;
        protected virtual void raise_QuizAddedToMedia(object sender, ParameterAddedToMediaEventArgs e)
        {
            if (QuizAddedToMedia != null)
                QuizAddedToMedia(sender, e);
        }
        public virtual event EventHandler<ParameterMovedEventArgs> QuizMovedOnTimeline;
        protected virtual void raise_QuizMovedOnTimeline(object sender, ParameterMovedEventArgs e)
        {
            if (QuizMovedOnTimeline != null)
                QuizMovedOnTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterMovedOnMediaEventArgs> QuizMovedOnMedia;
        protected virtual void raise_QuizMovedOnMedia(object sender, ParameterMovedOnMediaEventArgs e)
        {
            if (QuizMovedOnMedia != null)
                QuizMovedOnMedia(sender, e);
        }
        public virtual event EventHandler<ParameterRemovedFromTimelineEventArgs> QuizRemovedFromTimeline;
        protected virtual void raise_QuizRemovedFromTimeline(object sender, ParameterRemovedFromTimelineEventArgs e)
        {
            if (QuizRemovedFromTimeline != null)
                QuizRemovedFromTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterChangedOnTimelineEventArgs> QuizChangedOnTimeline;
        protected virtual void raise_QuizChangedOnTimeline(object sender, ParameterChangedOnTimelineEventArgs e)
        {
            if (QuizChangedOnTimeline != null)
                QuizChangedOnTimeline(sender, e);
        }
        public virtual event EventHandler<ParameterRemovedFromMediaEventArgs> QuizRemovedFromMedia;
        protected virtual void raise_QuizRemovedFromMedia(object sender, ParameterRemovedFromMediaEventArgs e)
        {
            if (QuizRemovedFromMedia != null)
                QuizRemovedFromMedia(sender, e);
        }
        public virtual event EventHandler<ParameterChangedOnMediaEventArgs> QuizChangedOnMedia;
        protected virtual void raise_QuizChangedOnMedia(object sender, ParameterChangedOnMediaEventArgs e)
        {
            if (QuizChangedOnMedia != null)
                QuizChangedOnMedia(sender, e);
        }
        public virtual event EventHandler<ParameterSelectionChangedEventArgs> QuizSelectionChanged;
        protected virtual void raise_QuizSelectionChanged(object sender, ParameterSelectionChangedEventArgs e)
        {
            if (QuizSelectionChanged != null)
                QuizSelectionChanged(sender, e);
        }
        public virtual event EventHandler<MediaParameterSelectionChangedEventArgs> MediaQuizSelectionChanged;
        protected virtual void raise_MediaQuizSelectionChanged(object sender, MediaParameterSelectionChangedEventArgs e)
        {
            if (MediaQuizSelectionChanged != null)
                MediaQuizSelectionChanged(sender, e);
        }

        public virtual event EventHandler<CommandHistoryEventArgs> CommandHistoryChanged;
        protected virtual void raise_CommandHistoryChanged(object sender, CommandHistoryEventArgs e)
        {
            if (CommandHistoryChanged != null)
                CommandHistoryChanged(sender, e);
        }

        public virtual event EventHandler<CopyPasteErrorEventArgs> CopyPasteError;
        protected virtual void raise_CopyPasteError(object sender, CopyPasteErrorEventArgs e)
        {
            if (CopyPasteError != null)
                CopyPasteError(sender, e);
        }


        /// <summary>
        /// Method-group assignment creates a delegate instance for each field, bound to this
        /// object, so every handler can raise this gate's events when native code calls it.
        /// </summary>
        unsafe private void createDelegates()
        {
            // create the callback delegates
            _timelineDurationChangedDelegate = TimelineDurationChangedHandler;
            _timelinePlayStateChangedDelegate = TimelinePlayStateChangedHandler;
            _mixerAddedDelegate = MixerAddedHandler;
            _mixerRemovedDelegate = MixerRemovedHandler;
            _playheadChangedDelegate = PlayHeadChangedHandler;
            _selectedRangeChangedDelegate = SelectedRangeChangedHandler;
            _playheadSelectorsAttachedDelegate = PlayheadSelectorsAttachedHandler;
            _editingStateChangedDelegate = EditingStateChangedHandler;
            // The this. prefix changes nothing; the handler binds the same way as the other
            // assignments.
            _suppressParameterTextChangedDelegate = this.SuppressParameterTextChangedHandler;
            _brandNewMediaBeingAddedChangedDelegate = BrandNewMediaBeingAddedChangedHandler;
            _mediaBeingAddedChangedDelegate = MediaBeingAddedChangedHandler;
            _mediaElementSelectionChangedDelegate = MediaElementSelectionChangedHandler;
            _keyframeSelectionChangedDelegate = KeyframeSelectionChangedHandler;
            _waveFormLoadedDelegate = WaveFormLoadedHandler;
            _thumbnailLoadedDelegate = ThumbnailLoadedHandler;
            _parameterThumbnailLoadedDelegate = ParameterThumbnailLoadedHandler;
            _timelineZoomRequestDelegate = TimelineZoomRequestHandler;
            _clipSpeedRequestDelegate = ClipSpeedRequestHandler;
            _mediaDurationRequestDelegate = MediaDurationRequestHandler;
            _hotkeyUpdateDelegate = HotkeyUpdateHandler;
            _configBoolUpdateDelegate = ConfigBoolUpdatedHandler;
            _speechToTextRequestDelegate = SpeechToTextRequestHandler;
            _smartFocusRequestDelegate = SmartFocusRequestHandler;
            _doubleClickOnMediaDelegate = DoubleClickOnMediaHandler;
            _markerAddedToTimelineDelegate = MarkerAddedToTimelineHandler;
            _markerRemovedFromTimelineDelegate = MarkerRemovedFromTimelineHandler;
            _markerChangedDelegate = MarkerChangedHandler;
            _markerMovedDeletegate = MarkerMovedHandler;
            _markerAddedToMediaDelegate = MarkerAddedToMediaHandler;
            _markerRemovedFromMediaDelegate = MarkerRemovedFromMediaHandler;
            _markerChangedOnMediaDelegate = MarkerChangedOnMediaHandler;
            _markerMovedOnMediaDelegate = MarkerMovedOnMediaHandler;
            _markerSelectionChangedDelegate = MarkerSelectionChangedHandler;
            _mediaMarkerSelectionChangedDelegate = MediaMarkerSelectionChangedHandler;
            _quizAddedToTimelineDelegate = QuizAddedToTimelineHandler;
            _quizAddedToMediaDelegate = QuizAddedToMediaHandler;
            _quizMovedDeletegate = QuizMovedHandler;
            _quizMovedOnMediaDelegate = QuizMovedOnMediaHandler;
            _quizRemovedFromTimelineDelegate = QuizRemovedFromTimelineHandler;
            _quizRemovedFromMediaDelegate = QuizRemovedFromMediaHandler;
            _quizChangedDelegate = QuizChangedHandler;
            _quizChangedOnMediaDelegate = QuizChangedOnMediaHandler;
            _quizSelectionChangedDelegate = QuizSelectionChangedHandler;
            _mediaQuizSelectionChangedDelegate = MediaQuizSelectionChangedHandler;
            _commandHistoryChangedDelegate = CommandHistoryChangedHandler;
            _copyPasteErrorDelegate = CopyPasteErrorHandler;


            #region protect delegates from garbage collection from native code

            // keep the callback delegates alive via GCHandle list
            _GCHandleList.Add(GCHandle.Alloc(_timelineDurationChangedDelegate));
            // GCHandle.Alloc with no type argument makes a Normal handle. It keeps the delegate
            // reachable even when nothing else refers to it, but does not fix it in memory, which
            // a delegate called through a marshaled function pointer does not need. Each handle
            // added here is freed in cleanUnmanagedResources.
            _GCHandleList.Add(GCHandle.Alloc(_timelinePlayStateChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mixerAddedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mixerRemovedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_playheadChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_selectedRangeChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_playheadSelectorsAttachedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_editingStateChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_suppressParameterTextChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_brandNewMediaBeingAddedChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mediaBeingAddedChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mediaElementSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_keyframeSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_waveFormLoadedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_thumbnailLoadedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_parameterThumbnailLoadedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_clipSpeedRequestDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mediaDurationRequestDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_hotkeyUpdateDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_speechToTextRequestDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_smartFocusRequestDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_doubleClickOnMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerAddedToTimelineDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerRemovedFromTimelineDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerMovedDeletegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerAddedToMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerRemovedFromMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerChangedOnMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerMovedOnMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_markerSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mediaMarkerSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizAddedToTimelineDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizAddedToMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizMovedDeletegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizMovedOnMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizRemovedFromTimelineDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizRemovedFromMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizChangedOnMediaDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_quizSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_mediaQuizSelectionChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_commandHistoryChangedDelegate));
            _GCHandleList.Add(GCHandle.Alloc(_copyPasteErrorDelegate));
            #endregion // protect delegates from garbage collection from native code
        }

        /// <summary>
        /// Handlers like this one copy native values into a new args object and raise the event at
        /// once on whatever thread native code called from. Nothing here moves the call to another
        /// thread.
        /// </summary>
        private void TimelineDurationChangedHandler(long newDuration)
        {
            TimelineDurationEventArgs ea = new TimelineDurationEventArgs();
            ea.Duration = newDuration;
            raise_TimelineDurationChanged(this, ea);
        }

        /// <summary>
        /// isPlaying arrives already converted from its one-byte native form, and is stored as
        /// given.
        /// </summary>
        private void TimelinePlayStateChangedHandler([MarshalAs(UnmanagedType.I1)]bool isPlaying)
        {
            TimelinePlayStateEventArgs ea = new TimelinePlayStateEventArgs();
            ea.IsPlaying = isPlaying;
            raise_TimelinePlayStateChanged(this, ea);
        }

        /// <summary>
        /// The int id becomes an EditorDataTypes.ObjectId through an explicit conversion. The same
        /// cast is used for every media, marker, quiz, track and keyframe id in the handlers below.
        /// </summary>
        private void MixerRemovedHandler(int mixerId)
        {
            MixerEventArgs ea = new MixerEventArgs();
            EditorDataTypes.ObjectId mix = (EditorDataTypes.ObjectId) mixerId;
            ea.MixerId = mix;
            raise_MixerRemoved(this, ea);
        }

        /// <summary>
        /// The position is passed through unchanged; a value outside the timeline's duration would
        /// reach subscribers as is.
        /// </summary>
        private void PlayHeadChangedHandler(long position)
        {
            PlayHeadEventArgs ea = new PlayHeadEventArgs();
            ea.Position = position;
            raise_PlayHeadChanged(this, ea);
        }

        /// <summary>
        /// Start and end are passed through as given. Nothing here checks that startFrame is not
        /// greater than endFrame, so subscribers see whatever order native code sent.
        /// </summary>
        private void SelectedRangeChangedHandler(long startFrame, long endFrame)
        {
            SelectedRangeChangedEventArgs ea = new SelectedRangeChangedEventArgs();
            ea.StartFrame = startFrame;
            ea.EndFrame = endFrame;
            raise_SelectedRangeChanged(this, ea);
        }

        /// <summary>
        /// The two flags are independent, so any of the four combinations can reach subscribers,
        /// for example a start that is attached with an end that is not.
        /// </summary>
        private void PlayheadSelectorsAttachedHandler(
            [MarshalAs(UnmanagedType.I1)]bool startAttached,
            [MarshalAs(UnmanagedType.I1)]bool endAttached)
        {
            PlayheadSelectorsAttachedEventArgs ea = new PlayheadSelectorsAttachedEventArgs();
            ea.StartAttached = startAttached;
            ea.EndAttached = endAttached;
            raise_PlayheadSelectorsAttached(this, ea);
        }

        private void SuppressParameterTextChangedHandler(
            [MarshalAs(UnmanagedType.I1)]bool suppress)
        {
            SuppressParameterTextChangedEventArgs ea = new SuppressParameterTextChangedEventArgs();
            ea.Suppress = suppress;
            raise_SuppressParameterTextStateChanged(this, ea);
        }

        /// <summary>
        /// Uses the same args type as MediaBeingAddedChangedHandler; only the event raised differs.
        /// </summary>
        private void BrandNewMediaBeingAddedChangedHandler(
            [MarshalAs(UnmanagedType.I1)]bool state)
        {
            MediaBeingAddedChangedEventArgs ea = new MediaBeingAddedChangedEventArgs();
            ea.State = state;
            raise_BrandNewMediaBeingAddedChanged(this, ea);
        }

        private void MediaBeingAddedChangedHandler(
            [MarshalAs(UnmanagedType.I1)]bool state)
        {
            MediaBeingAddedChangedEventArgs ea = new MediaBeingAddedChangedEventArgs();
            ea.State = state;
            raise_MediaBeingAddedChanged(this, ea);
        }

        /// <summary>
        /// A single call reports one media item, identified by its converted id, together with
        /// whether it is now selected.
        /// </summary>
        private void MediaElementSelectionChangedHandler(
            int mediaId, 
            [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            MediaSelectionChangedEventArgs ea = new MediaSelectionChangedEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            ea.IsSelected = selected;
            raise_MediaSelectionChanged(this, ea);
        }

        private void KeyframeSelectionChangedHandler(
            int mediaId, 
            int keyframeId,
            EditorMediaLib.KeyframeType keyframeType,
            [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            KeyframeSelectionChangedEventArgs ea = new KeyframeSelectionChangedEventArgs();
            EditorDataTypes.ObjectId keyframe;
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            keyframe = (EditorDataTypes.ObjectId) keyframeId;
            ea.KeyframeId = keyframe;
            // The native KeyframeType is cast to the managed one, which keeps its number. Both
            // enums must therefore give every keyframe type the same value, or subscribers will
            // see a different type.
            ea.KeyframeType = (EditorDataTypes.KeyframeType) keyframeType;
            ea.IsSelected = selected;
            raise_KeyframeSelectionChanged(this, ea);
        }

        /// <summary>
        /// The track and media ids are filled in first, but the event is raised only when thumbnail
        /// is non-null. For a null pointer the args object is dropped, and subscribers hear nothing
        /// about that media item.
        /// </summary>
        unsafe private void ThumbnailLoadedHandler(
            int trackId, 
            int mediaId,
            void* thumbnail)
        {
            ThumbnailLoadedEventArgs ea = new ThumbnailLoadedEventArgs();
            EditorDataTypes.ObjectId track = (EditorDataTypes.ObjectId) trackId;
            ea.TrackId = track;
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            if(thumbnail != null)
            {
                ea.Thumbnail = GateHelper.ThumbnailPtrToBitmap(thumbnail);
                raise_ThumbnailLoaded(this, ea);
            } // end of if-block
        } // end of unsafe method

        /// <summary>
        /// A parameter thumbnail has no track, so TrackId is set to ObjectId 0 and the parameter id
        /// goes into MediaId. For paramId 12, subscribers see TrackId 0 and MediaId 12.
        /// </summary>
        unsafe private void ParameterThumbnailLoadedHandler(
            int paramId,
            Gdiplus.Bitmap* thumbnail)
        {
            ThumbnailLoadedEventArgs ea = new ThumbnailLoadedEventArgs();
            EditorDataTypes.ObjectId track = (EditorDataTypes.ObjectId) 0L;
            ea.TrackId = track;
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) paramId;
            ea.MediaId = media;
            // A null bitmap pointer raises nothing, just as in ThumbnailLoadedHandler.
            if(thumbnail != null)
            {
                ea.Thumbnail = GateHelper.ThumbnailPtrToBitmap(thumbnail);
                raise_ParameterThumbnailLoaded(this, ea);
            }
        } // end of unsafe method

        private void TimelineZoomRequestHandler(EditorMediaLib.TimelineZoomRequestType zoomRequestType)
        {
            TimelineZoomRequestEventArgs ea = new TimelineZoomRequestEventArgs();
            // RequestType is an int, so the native enum goes out as its underlying number. A
            // member whose value is 2 arrives as 2, and subscribers must read it against the
            // native numbering.
            ea.RequestType = (int) zoomRequestType;
            raise_TimelineZoomRequest(this, ea);
        }

        private void ClipSpeedRequestHandler()
        {
            // The native callback carries no data, so subscribers receive an args object with
            // nothing set.
            ClipSpeedRequestEventArgs ea = new ClipSpeedRequestEventArgs();
            raise_ClipSpeedRequest(this, ea);
        }

        private void ConfigBoolUpdatedHandler(CSRenderLib.ConfigType id, [MarshalAs(UnmanagedType.I1)]bool newValue)
        {
            ConfigBoolUpdateEventArgs eventArgs = new ConfigBoolUpdateEventArgs();
            // The cast keeps the numeric value, so the two ConfigType enums must match member for
            // member, as GetIntConfigValue also requires.
            eventArgs.id = (EditorDataTypes.ConfigType) id;
            eventArgs.value = newValue;
            raise_ConfigBoolUpdate(this, eventArgs);
        }

        /// <summary>
        /// option must point at a valid native value, because it is dereferenced before anything
        /// else happens.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe private bool SpeechToTextRequestHandler(EditorMediaLib.SpeechToText.SpeechToTextOption* option)
        {
            SpeechToTextRequestEventArgs ea = new SpeechToTextRequestEventArgs();
            // The native option is cast to the managed enum, keeping its number. Subscribers may
            // overwrite ea.Option during the raise that follows.
            ea.Option = (EditorDataTypes.SpeechToTextOption) (*option);
            // Subscribers run inside this call, so whatever the last one leaves in ea.Option is
            // the value checked next.
            raise_SpeechToTextRequest(this, ea);
            // UndefinedOption means that a subscriber declined, or that the request arrived as UndefinedOption and was
            // never changed; in that case false is returned and the native option is left
            // untouched.
            if(ea.Option == EditorDataTypes.SpeechToTextOption.UndefinedOption)
                return false;
            *option = (EditorMediaLib.SpeechToText.SpeechToTextOption) ea.Option;
            // This line is reached for any value other than UndefinedOption, including one no
            // subscriber changed. In that case the value read at entry is stored back as it was,
            // and true is still returned.
            return true;
        }

        /// <summary>
        /// Same contract as the speech-to-text request: a subscriber's change is written back
        /// through the pointer unless it is UndefinedOption.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        unsafe private bool SmartFocusRequestHandler(EditorMediaLib.SmartFocus.SmartFocusOption* option)
        {
            // As in the speech-to-text handler, option is dereferenced without a null check, so
            // native code must pass a valid pointer.
            SmartFocusRequestEventArgs ea = new SmartFocusRequestEventArgs();
            ea.Option = (EditorDataTypes.SmartFocusOption) (*option);
            raise_SmartFocusRequest(this, ea);
            // Returning false here leaves *option exactly as native code set it.
            if(ea.Option == EditorDataTypes.SmartFocusOption.UndefinedOption)
                return false;
            *option = (EditorMediaLib.SmartFocus.SmartFocusOption) ea.Option;
            return true;
        }


        /// <summary>
        /// Only the media id is forwarded; the callback carries no position or button information.
        /// </summary>
        private void DoubleClickOnMediaHandler(int mediaId)
        {
            DoubleClickOnMediaEventArgs ea = new DoubleClickOnMediaEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            raise_DoubleClickOnMedia(this, ea);
        }

        /// <summary>
        /// Removing a marker reports only its converted id as ParamId; the args carry no position.
        /// </summary>
        private void MarkerRemovedFromTimelineHandler(int markerId)
        {
            ParameterRemovedFromTimelineEventArgs ea = new ParameterRemovedFromTimelineEventArgs();
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            raise_MarkerRemovedFromTimeline(this, ea);
        }

        /// <summary>
        /// position goes into ParamTime unchanged. The event raised is MarkerMovedOnTimeline, the
        /// timeline-scoped one, as opposed to MarkerMovedOnMedia.
        /// </summary>
        private void MarkerMovedHandler(int markerId, long position)
        {
            ParameterMovedEventArgs ea = new ParameterMovedEventArgs();
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            ea.ParamTime = position;
            raise_MarkerMovedOnTimeline(this, ea);
        }

        /// <summary>
        /// The media-scoped variants carry the owning media id next to the marker id, so
        /// subscribers can find the marker within that media item.
        /// </summary>
        private void MarkerRemovedFromMediaHandler(int mediaId, int markerId)
        {
            ParameterRemovedFromMediaEventArgs ea = new ParameterRemovedFromMediaEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            raise_MarkerRemovedFromMedia(this, ea);
        }

        /// <summary>
        /// Like MarkerMovedHandler, but MediaId is also filled in and MarkerMovedOnMedia is raised
        /// instead.
        /// </summary>
        private void MarkerMovedOnMediaHandler(int mediaId, int markerId, long position)
        {
            ParameterMovedOnMediaEventArgs ea = new ParameterMovedOnMediaEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            ea.ParamTime = position;
            raise_MarkerMovedOnMedia(this, ea);
        }

        /// <summary>
        /// One call reports one marker and its new selection state. The media-scoped selection
        /// comes through MediaMarkerSelectionChangedHandler instead.
        /// </summary>
        private void MarkerSelectionChangedHandler(int markerId, [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            ParameterSelectionChangedEventArgs ea = new ParameterSelectionChangedEventArgs();
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            ea.IsSelected = selected;
            raise_MarkerSelectionChanged(this, ea);
        }

        /// <summary>
        /// Fills the same three fields as the quiz counterpart, but raises
        /// MediaMarkerSelectionChanged.
        /// </summary>
        private void MediaMarkerSelectionChangedHandler(
            int mediaId, 
            int markerId, 
            [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            MediaParameterSelectionChangedEventArgs ea = new MediaParameterSelectionChangedEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            EditorDataTypes.ObjectId mar = (EditorDataTypes.ObjectId) markerId;
            ea.ParamId = mar;
            ea.IsSelected = selected;
            raise_MediaMarkerSelectionChanged(this, ea);
        }

        /// <summary>
        /// Mirrors MarkerMovedHandler but raises QuizMovedOnTimeline. Because the args type is
        /// shared, only the event tells subscribers the item is a quiz.
        /// </summary>
        private void QuizMovedHandler(int quizId, long position)
        {
            ParameterMovedEventArgs ea = new ParameterMovedEventArgs();
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            ea.ParamTime = position;
            raise_QuizMovedOnTimeline(this, ea);
        }

        /// <summary>
        /// The fields are set in a different order than in MarkerMovedOnMediaHandler. This has no
        /// effect, since all of them are set before the raise.
        /// </summary>
        private void QuizMovedOnMediaHandler(int mediaId, int quizId, long position)
        {
            ParameterMovedOnMediaEventArgs ea = new ParameterMovedOnMediaEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            ea.ParamTime = position;
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            raise_QuizMovedOnMedia(this, ea);
        }

        /// <summary>
        /// Timeline-scoped quiz removal reports only the quiz id, like the marker removal handler.
        /// </summary>
        private void QuizRemovedFromTimelineHandler(int quizId)
        {
            ParameterRemovedFromTimelineEventArgs ea = new ParameterRemovedFromTimelineEventArgs();
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            raise_QuizRemovedFromTimeline(this, ea);
        }

        /// <summary>
        /// Carries both the media id and the quiz id, so subscribers can remove the quiz from the
        /// right media item.
        /// </summary>
        private void QuizRemovedFromMediaHandler(int mediaId, int quizId)
        {
            ParameterRemovedFromMediaEventArgs ea = new ParameterRemovedFromMediaEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            raise_QuizRemovedFromMedia(this, ea);
        }
        /// <summary>
        /// Shares ParameterSelectionChangedEventArgs with marker selection; QuizSelectionChanged is
        /// the event that marks it as a quiz.
        /// </summary>
        private void QuizSelectionChangedHandler(int quizId, [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            ParameterSelectionChangedEventArgs ea = new ParameterSelectionChangedEventArgs();
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            ea.IsSelected = selected;
            raise_QuizSelectionChanged(this, ea);
        }

        /// <summary>
        /// Media-scoped quiz selection fills MediaId, ParamId and IsSelected before raising
        /// MediaQuizSelectionChanged.
        /// </summary>
        private void MediaQuizSelectionChangedHandler(
            int mediaId, 
            int quizId, 
            [MarshalAs(UnmanagedType.I1)]bool selected)
        {
            MediaParameterSelectionChangedEventArgs ea = new MediaParameterSelectionChangedEventArgs();
            EditorDataTypes.ObjectId media = (EditorDataTypes.ObjectId) mediaId;
            ea.MediaId = media;
            EditorDataTypes.ObjectId quiz = (EditorDataTypes.ObjectId) quizId;
            ea.ParamId = quiz;
            ea.IsSelected = selected;
            raise_MediaQuizSelectionChanged(this, ea);
        }


        /// <summary>
        /// Both flags arrive in one callback and go out in one event, so subscribers can update the
        /// undo and redo state together.
        /// </summary>
        private void CommandHistoryChangedHandler(
            [MarshalAs(UnmanagedType.I1)]bool canUndo, 
            [MarshalAs(UnmanagedType.I1)]bool canRedo)
        {
            CommandHistoryEventArgs eventArgs = new CommandHistoryEventArgs();
            eventArgs.CanUndo = canUndo;
            eventArgs.CanRedo = canRedo;
            raise_CommandHistoryChanged(this, eventArgs);
        }

        /// <summary>
        /// The switch maps each native member to the managed member of the same name rather than
        /// casting. The two enums therefore do not need matching numbers for these eight members.
        /// </summary>
        private void CopyPasteErrorHandler(EditorMediaLib.CopyPasteErrorType errorType)
        {
			CopyPasteErrorEventArgs ea = new CopyPasteErrorEventArgs();
			// A native value outside these eight cases matches no branch. ErrorType then keeps
			// whatever value the args constructor left in it, and the event is still raised below.
			switch (errorType)
			{
				case EditorMediaLib.CopyPasteErrorType.PasteErrorNone : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.PasteErrorNone;
					break;
				case EditorMediaLib.CopyPasteErrorType.NoMediaSelected : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.NoMediaSelected;
					break;
				case EditorMediaLib.CopyPasteErrorType.NonVisualMediaSelected : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.NonVisualMediaSelected;
					break;
				case EditorMediaLib.CopyPasteErrorType.NotEnoughRoom : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.NotEnoughRoom;
					break;
				// CopyOrCutErrorNone is also a no-error value, so subscribers must check for it as
				// well as for PasteErrorNone.
				case EditorMediaLib.CopyPasteErrorType.CopyOrCutErrorNone : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.CopyOrCutErrorNone;
					break;
				case EditorMediaLib.CopyPasteErrorType.SelectionAcrossMixerForCopyOrCut : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.SelectionAcrossMixerForCopyOrCut;
					break;
				case EditorMediaLib.CopyPasteErrorType.NotAllAnimationsOnSameMedia : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.NotAllAnimationsOnSameMedia;
					break;
				case EditorMediaLib.CopyPasteErrorType.RangeSelectionHasNoCopyableMedia : 
					ea.ErrorType = EditorDataTypes.CopyPasteErrorType.RangeSelectionHasNoCopyableMedia;
					break;
			}
            // The event is raised even for the PasteErrorNone error type.
            raise_CopyPasteError(this, ea);
        }

	}
}
