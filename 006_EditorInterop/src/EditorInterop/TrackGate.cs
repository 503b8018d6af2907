/*
 * Turns track-level callbacks into .NET events on the editor's ITrack interface. At construction
 * it builds one callback delegate per notification kind, each bound to a private handler, and
 * allocates a GCHandle for each delegate so the garbage collector cannot reclaim it; disposal
 * frees those handles. Handlers convert raw ids, enum values and pointer-addressed structures into
 * EditorInterfaces event-argument objects, reading some structures field by field at fixed byte
 * offsets. Each handler then calls a raise_ method that invokes the matching event's subscribers.
 * Subscriptions go through synchronized add and remove accessors, and the stitched-media path also
 * reaches the mixer through a weakly held BaseStarGate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using CSMediaLib;
using EditorDataTypes = ObsaDex.SelnozoStudio.EditorDataTypes;
using EditorInterfaces = ObsaDex.SelnozoStudio.EditorInterfaces;
using EditorMediaLib;
using GoMediaLib;
using Matrix3D = System.Windows.Media.Media3D.Matrix3D;
using ObjectId = ObsaDex.SelnozoStudio.EditorDataTypes.ObjectId;
using WeakReference = System.WeakReference;

namespace EditorInterop
{
    public partial class TrackGate : BaseGate, ObsaDex.SelnozoStudio.EditorInterfaces.ITrack
    {
        /// <summary>
        /// Held through a WeakReference so this gate does not keep the BaseStarGate alive. Target
        /// turns null once that object is collected, and StitchedMediaAddedHandler checks for that
        /// before it uses the gate.
        /// </summary>
        private WeakReference _BaseStarGate;
        /// <summary>
        /// Holds one GCHandle per callback delegate, filled in by createDelegates and released one
        /// by one in Cleanup. The list must exist before createDelegates runs, and the constructor
        /// creates it first for that reason.
        /// </summary>
        private IList<GCHandle> _GCHandleList;
        private double _maxClipSpeed;
        private double _minClipSpeed;
        /// <summary>
        /// Backing delegates for the public events. Each is null while nobody subscribes. The
        /// accessors never change a delegate in place; they replace the field with the result of
        /// Delegate.Combine or Delegate.Remove.
        /// </summary>
        private System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.TrackChangedEventArgs> __TrackChanged;
        private EventHandler<EditorInterfaces.TrackHiddenChangedEventArgs> __TrackHiddenChanged;
        private EventHandler<EditorInterfaces.TrackLockedChangedEventArgs> __TrackLockedChanged;
        private EventHandler<EditorInterfaces.MediaAddedToTrackEventArgs> __MediaAddedToTrack;
        private EventHandler<EditorInterfaces.MediaRemovedFromTrackEventArgs> __MediaRemovedFromTrack;
        private EventHandler<EditorInterfaces.MediaMovedToTrackEventArgs> __MediaMovedToTrack;
        private EventHandler<EditorInterfaces.MediaChangedOnTrackEventArgs> __MediaChangedOnTrack;
        private EventHandler<EditorInterfaces.CursorClicksLoadedArgs> __CursorClicksLoaded;
        private EventHandler<EditorInterfaces.TimelineMediaEventArgs> __AutoAppliedSmartFocusToMedia;
        private EventHandler<EditorInterfaces.ZoomPanAddedEventArgs> __ZoomPanAdded;
        private EventHandler<EditorInterfaces.CursorEffectAddedEventArgs> __CursorEffectAdded;
        private EventHandler<EditorInterfaces.ZoomPanChangedEventArgs> __ZoomPanChanged;
        private EventHandler<EditorInterfaces.ZoomPanInterpolaterChangedEventArgs> __ZoomPanInterpolaterChanged;
        private EventHandler<EditorInterfaces.CursorEffectChangedEventArgs> __CursorEffectChanged;
        private EventHandler<EditorInterfaces.CalloutChangedArgs> __CalloutChanged;
        private EventHandler<EditorInterfaces.TransitionChangedArgs> __TransitionChanged;
        private EventHandler<EditorInterfaces.GroupChangedArgs> __GroupChanged;
        private EventHandler<EditorInterfaces.KeyframeRemovedEventArgs> __KeyframeRemoved;
        private EventHandler<EditorInterfaces.KeyframeMovedEventArgs> __KeyframeMoved;
        private EventHandler<EditorInterfaces.DoubleKeyframeChangedEventArgs> __DoubleKeyframeChanged;
        private EventHandler<EditorInterfaces.DoubleKeyframeAddedEventArgs> __DoubleKeyframeAdded;
        private EventHandler<EditorInterfaces.MediaWaveformIdEventArgs> __MediaWaveformIdChanged;
        private EventHandler<EditorInterfaces.MediaAudioEffectsChangedEventArgs> __MediaAudioEffectsChanged;
        private EventHandler<EditorInterfaces.MediaVisualEffectsChangedEventArgs> __MediaVisualEffectsChanged;
        private EventHandler<EditorInterfaces.CaptionAddedEventArgs> __CaptionAdded;
        private EventHandler<EditorInterfaces.CaptionsAddedEventArgs> __CaptionsAdded;
        private EventHandler<EditorInterfaces.CaptionsRemovedEventArgs> __CaptionsRemoved;
        private EventHandler<EditorInterfaces.CaptionKeyframeChangedEventArgs> __CaptionKeyframeChanged;
        private EventHandler<EditorInterfaces.CaptionKeyframeMovedEventArgs> __CaptionKeyframeMoved;
        private EventHandler<EditorInterfaces.StitchInfoChangedEventArgs> __StitchInfoChanged;
        /// <summary>
        /// Strong references to the callback delegates built in createDelegates. Each one also has
        /// a GCHandle in _GCHandleList, so it stays reachable while that handle is held, whatever
        /// happens to this object's fields.
        /// </summary>
        private TrackChangedDelegate _trackChangedDelegate;
        private TrackHiddenChangedDelegate _trackHiddenChangedDelegate;
        private TrackLockedChangedDelegate _trackLockedChangedDelegate;
        private MediaElementAddedDelegate _mediaElementAddedDelegate;
        private MediaElementRemovedDelegate _mediaElementRemovedDelegate;
        private MediaElementMovedDelegate _mediaElementMovedDelegate;
        private MediaElementAudioEffectsChangedDelegate _mediaElementAudioEffectsChangedDelegate;
        private MediaWaveformIdChangedDelegate _mediaWaveFormIdChangedDelegate;
        private MediaElementVisualEffectsChangedDelegate _mediaElementVisualEffectsChangedDelegate;
        private MediaElementChangedDelegate _mediaElementChangedDelegate;
        private CursorClickTimesLoadedDelegate _cursorClickTimesLoadedDelegate;
        private AppliedSmartFocusDelegate _appliedSmartFocusDelegate;
        private ZoomPanAddedDelegate _zoomPanAddedDelegate;
        private ZoomPanRemovedDelegate _zoomPanRemovedDelegate;
        private ZoomPanChangedDelegate _zoomPanChangedDelegate;
        private ZoomPanInterpolaterChangedDelegate _zoomPanInterpolaterChangedDelegate;
        private CursorEffectAddedDelegate _cursorEffectAddedDelegate;
        private CursorEffectRemovedDelegate _cursorEffectRemovedDelegate;
        private CursorEffectChangedDelegate _cursorEffectChangedDelegate;
        private CalloutChangedDelegate _calloutChangedDelegate;
        private TransitionChangedDelegate _transitionChangedDelegate;
        private GroupChangedDelegate _groupChangedDelegate;
        private GroupAddedDelegate _groupAddedDelegate;
        private KeyframeRemovedDelegate _keyframeRemovedDelegate;
        private DoubleKeyframeAddedDelegate _doubleKeyframeAddedDelegate;
        private DoubleKeyframeChangedDelegate _doubleKeyframeChangedDelegate;
        private CaptionAddedDelegate _captionAddedDelegate;
        private CaptionsAddedToMediaDelegate _captionsAddedMediaDelegate;
        private CaptionsRemovedFromMediaDelegate _captionsRemovedMediaDelegate;
        private CaptionKeyframeChangedDelegate _captionKeyframeChangedDelegate;
        private CaptionKeyframeMovedDelegate _captionKeyframeMovedDelegate;
        private StitchedMediaAddedDelegate _stitchedMediaAddedDelegate;
        private StitchInfoChangedDelegate _stitchInfoChangedDelegate;
        
        /// <summary>
        /// The weak back-reference and the handle list are set up before createDelegates, which
        /// appends to the list, so these three steps must stay in this order. If any step throws,
        /// succeeded stays false and the finally block disposes the base state before the exception
        /// leaves the constructor.
        /// </summary>
        public TrackGate(BaseStarGate baseStarGate) : base()
        {
            bool succeeded = false;
            try
            {
                this._BaseStarGate = new WeakReference(baseStarGate);
                this._GCHandleList = new List<GCHandle>();
                this.createDelegates();
                succeeded = true;
            }
            finally
            {
                // Taken only when an exception is propagating out of the try block. On success the
                // object stays live, and later teardown is left to Dispose(bool).
                if (!succeeded)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Managed-disposal path reached from Dispose(true). It only forwards to Cleanup, so the
        /// disposing and finalizing paths release exactly the same handles.
        /// </summary>
        private void Dispose()
        {
            this.Cleanup();
        }

        /// <summary>
        /// Frees each GCHandle in list order, which releases the root that kept the matching
        /// delegate alive. After this, the delegates stay reachable only through this object's own
        /// fields. With an empty list the count guard skips the loop entirely, so nothing is
        /// touched.
        /// </summary>
        private void Cleanup()
        {
            int index = 0;
            if (0 < this._GCHandleList.Count)
            {
                // The do-while, guarded by the count check above, behaves like a for loop. With
                // the 33 handles createDelegates adds, index runs from 0 to 32, and the
                // pre-increment test stops the loop when index reaches 33.
                do
                {
                    GCHandle gcHandle = this._GCHandleList[index];
                    gcHandle.Free();
                }
                while (this._GCHandleList.Count > ++index);
            }
        }

        /// <summary>
        /// The Synchronized attribute makes each accessor take a lock on this instance, so
        /// concurrent subscribe and unsubscribe calls on the same gate are serialized. Combine with
        /// a null handler leaves the list as it was. Remove of a handler that was never added
        /// returns the list unchanged rather than throwing.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.TrackChangedEventArgs> TrackChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__TrackChanged =
                    (EventHandler<EditorInterfaces.TrackChangedEventArgs>) Delegate.Combine(
                        this.__TrackChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                // Removing the last subscriber leaves the field null, which is exactly the case
                // the raise method tests for before invoking.
                this.__TrackChanged =
                    (EventHandler<EditorInterfaces.TrackChangedEventArgs>) Delegate.Remove(
                        this.__TrackChanged, value);
            }
        }

        /// <summary>
        /// Copies the field into a local before the null check, so a concurrent Remove cannot null
        /// it between the check and the call. Subscribers run in subscription order on the calling
        /// thread. An exception from one stops the rest and propagates back to whoever called
        /// raise. Being protected virtual, a subclass can override this to intercept or suppress
        /// the event.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_TrackChanged(
            object value0,
            EditorInterfaces.TrackChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.TrackChangedEventArgs> eventHandler =
                this.__TrackChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by TrackHiddenChangedHandler with the track id and the new hidden flag. Its
        /// accessors follow the same locking pattern as TrackChanged.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.TrackHiddenChangedEventArgs>
            TrackHiddenChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__TrackHiddenChanged =
                    (EventHandler<EditorInterfaces.TrackHiddenChangedEventArgs>) Delegate.Combine(
                        this.__TrackHiddenChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__TrackHiddenChanged =
                    (EventHandler<EditorInterfaces.TrackHiddenChangedEventArgs>) Delegate.Remove(
                        this.__TrackHiddenChanged, value);
            }
        }

        /// <summary>
        /// Same copy-then-invoke pattern as raise_TrackChanged. The sender argument is passed
        /// through untouched; the handlers in this class always pass this.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_TrackHiddenChanged(
            object value0,
            EditorInterfaces.TrackHiddenChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.TrackHiddenChangedEventArgs> eventHandler =
                this.__TrackHiddenChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by TrackLockedChangedHandler with the track id and the new locked flag.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.TrackLockedChangedEventArgs>
            TrackLockedChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__TrackLockedChanged =
                    (EventHandler<EditorInterfaces.TrackLockedChangedEventArgs>) Delegate.Combine(
                        this.__TrackLockedChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__TrackLockedChanged =
                    (EventHandler<EditorInterfaces.TrackLockedChangedEventArgs>) Delegate.Remove(
                        this.__TrackLockedChanged, value);
            }
        }

        /// <summary>
        /// A null backing field means no subscribers, and the call then does nothing, so handlers
        /// may raise it unconditionally.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_TrackLockedChanged(
            object value0,
            EditorInterfaces.TrackLockedChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.TrackLockedChangedEventArgs> eventHandler =
                this.__TrackLockedChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Subscription list for media additions. Adding the same handler twice puts it in the
        /// invocation list twice, so it then runs twice per raise.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaAddedToTrackEventArgs>
            MediaAddedToTrack
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaAddedToTrack =
                    (EventHandler<EditorInterfaces.MediaAddedToTrackEventArgs>) Delegate.Combine(
                        this.__MediaAddedToTrack, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaAddedToTrack =
                    (EventHandler<EditorInterfaces.MediaAddedToTrackEventArgs>) Delegate.Remove(
                        this.__MediaAddedToTrack, value);
            }
        }

        /// <summary>
        /// Invokes MediaAddedToTrack subscribers with whatever args the caller built. The args
        /// object is not inspected or copied here.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaAddedToTrack(
            object value0,
            EditorInterfaces.MediaAddedToTrackEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaAddedToTrackEventArgs> eventHandler =
                this.__MediaAddedToTrack;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Removal notification. The subscription handling matches MediaAddedToTrack, including
        /// serialization through the instance lock.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaRemovedFromTrackEventArgs>
            MediaRemovedFromTrack
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaRemovedFromTrack =
                    (EventHandler<EditorInterfaces.MediaRemovedFromTrackEventArgs>)
                        Delegate.Combine(
                            this.__MediaRemovedFromTrack,
                            value
                        );
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaRemovedFromTrack =
                    (EventHandler<EditorInterfaces.MediaRemovedFromTrackEventArgs>)
                        Delegate.Remove(
                            this.__MediaRemovedFromTrack,
                            value
                        );
            }
        }

        /// <summary>
        /// Single read of the backing field, then invocation. A handler that unsubscribes during
        /// the call still runs this time, because the local copy is already taken.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaRemovedFromTrack(
            object value0,
            EditorInterfaces.MediaRemovedFromTrackEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaRemovedFromTrackEventArgs> eventHandler =
                this.__MediaRemovedFromTrack;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by MediaElementMovedHandler. Its args carry the source track in TrackId and the
        /// destination track in ToTrackId.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaMovedToTrackEventArgs>
            MediaMovedToTrack
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaMovedToTrack =
                    (EventHandler<EditorInterfaces.MediaMovedToTrackEventArgs>) Delegate.Combine(
                        this.__MediaMovedToTrack, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaMovedToTrack =
                    (EventHandler<EditorInterfaces.MediaMovedToTrackEventArgs>) Delegate.Remove(
                        this.__MediaMovedToTrack, value);
            }
        }

        /// <summary>
        /// Invokes move subscribers. Subscribers that need the new location must read ToTrackId
        /// rather than TrackId.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaMovedToTrack(
            object value0,
            EditorInterfaces.MediaMovedToTrackEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaMovedToTrackEventArgs> eventHandler =
                this.__MediaMovedToTrack;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Subscription list for media changes on the track. The accessors serialize changes on
        /// this instance.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaChangedOnTrackEventArgs>
            MediaChangedOnTrack
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaChangedOnTrack =
                    (EventHandler<EditorInterfaces.MediaChangedOnTrackEventArgs>) Delegate.Combine(
                        this.__MediaChangedOnTrack, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaChangedOnTrack =
                    (EventHandler<EditorInterfaces.MediaChangedOnTrackEventArgs>) Delegate.Remove(
                        this.__MediaChangedOnTrack, value);
            }
        }

        /// <summary>
        /// Same snapshot, null check and invoke sequence as the other raise methods.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaChangedOnTrack(
            object value0,
            EditorInterfaces.MediaChangedOnTrackEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaChangedOnTrackEventArgs> eventHandler =
                this.__MediaChangedOnTrack;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Subscribers receive CursorClicksLoadedArgs. Adding and removing subscribers follows the
        /// same lock-and-replace pattern.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CursorClicksLoadedArgs>
            CursorClicksLoaded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CursorClicksLoaded =
                    (EventHandler<EditorInterfaces.CursorClicksLoadedArgs>) Delegate.Combine(
                        this.__CursorClicksLoaded, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CursorClicksLoaded =
                    (EventHandler<EditorInterfaces.CursorClicksLoadedArgs>) Delegate.Remove(
                        this.__CursorClicksLoaded, value);
            }
        }

        /// <summary>
        /// When the field is null, nothing happens and no args are needed beyond the ones passed
        /// in.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CursorClicksLoaded(
            object value0,
            EditorInterfaces.CursorClicksLoadedArgs value1
        )
        {
            EventHandler<EditorInterfaces.CursorClicksLoadedArgs> eventHandler =
                this.__CursorClicksLoaded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by AppliedSmartFocusHandler, which fills only the media id in
        /// TimelineMediaEventArgs.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.TimelineMediaEventArgs>
            AutoAppliedSmartFocusToMedia
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__AutoAppliedSmartFocusToMedia =
                    (EventHandler<EditorInterfaces.TimelineMediaEventArgs>) Delegate.Combine(
                        this.__AutoAppliedSmartFocusToMedia, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__AutoAppliedSmartFocusToMedia =
                    (EventHandler<EditorInterfaces.TimelineMediaEventArgs>) Delegate.Remove(
                        this.__AutoAppliedSmartFocusToMedia, value);
            }
        }

        /// <summary>
        /// Invokes smart-focus subscribers with the sender and args unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_AutoAppliedSmartFocusToMedia(
            object value0,
            EditorInterfaces.TimelineMediaEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.TimelineMediaEventArgs> eventHandler =
                this.__AutoAppliedSmartFocusToMedia;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Zoom-pan addition event. Unsubscribing a handler that was never subscribed has no
        /// effect.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.ZoomPanAddedEventArgs>
            ZoomPanAdded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__ZoomPanAdded =
                    (EventHandler<
                        EditorInterfaces.ZoomPanAddedEventArgs>) Delegate.Combine(this.__ZoomPanAdded,
                        value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__ZoomPanAdded =
                    (EventHandler<
                        EditorInterfaces.ZoomPanAddedEventArgs>) Delegate.Remove(this.__ZoomPanAdded,
                        value);
            }
        }

        /// <summary>
        /// Snapshot of the zoom-pan-added list, invoked only when non-null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_ZoomPanAdded(
            object value0,
            EditorInterfaces.ZoomPanAddedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.ZoomPanAddedEventArgs> eventHandler =
                this.__ZoomPanAdded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Cursor effect addition event, with the same synchronized accessors.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CursorEffectAddedEventArgs>
            CursorEffectAdded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CursorEffectAdded =
                    (EventHandler<EditorInterfaces.CursorEffectAddedEventArgs>) Delegate.Combine(
                        this.__CursorEffectAdded, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CursorEffectAdded =
                    (EventHandler<EditorInterfaces.CursorEffectAddedEventArgs>) Delegate.Remove(
                        this.__CursorEffectAdded, value);
            }
        }

        /// <summary>
        /// Invokes cursor-effect-added subscribers in the order they subscribed.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CursorEffectAdded(
            object value0,
            EditorInterfaces.CursorEffectAddedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CursorEffectAddedEventArgs> eventHandler =
                this.__CursorEffectAdded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Zoom-pan change event. Add and remove replace the backing field under the instance lock.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.ZoomPanChangedEventArgs>
            ZoomPanChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__ZoomPanChanged =
                    (EventHandler<
                        EditorInterfaces.ZoomPanChangedEventArgs>) Delegate.Combine(this.__ZoomPanChanged,
                        value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__ZoomPanChanged =
                    (EventHandler<
                        EditorInterfaces.ZoomPanChangedEventArgs>) Delegate.Remove(this.__ZoomPanChanged,
                        value);
            }
        }

        /// <summary>
        /// Copy-then-invoke, as in raise_TrackChanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_ZoomPanChanged(
            object value0,
            EditorInterfaces.ZoomPanChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.ZoomPanChangedEventArgs> eventHandler =
                this.__ZoomPanChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Event for changes to the zoom-pan interpolater, with the same accessor pattern.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.ZoomPanInterpolaterChangedEventArgs>
            ZoomPanInterpolaterChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__ZoomPanInterpolaterChanged =
                    (EventHandler<EditorInterfaces.ZoomPanInterpolaterChangedEventArgs>)
                        Delegate.Combine(
                            this.__ZoomPanInterpolaterChanged,
                            value
                        );
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__ZoomPanInterpolaterChanged =
                    (EventHandler<EditorInterfaces.ZoomPanInterpolaterChangedEventArgs>)
                        Delegate.Remove(
                            this.__ZoomPanInterpolaterChanged,
                            value
                        );
            }
        }

        /// <summary>
        /// Raises ZoomPanInterpolaterChanged. A throwing subscriber prevents later subscribers from
        /// running.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_ZoomPanInterpolaterChanged(
            object value0,
            EditorInterfaces.ZoomPanInterpolaterChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.ZoomPanInterpolaterChangedEventArgs> eventHandler =
                this.__ZoomPanInterpolaterChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Cursor effect change event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CursorEffectChangedEventArgs>
            CursorEffectChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CursorEffectChanged =
                    (EventHandler<EditorInterfaces.CursorEffectChangedEventArgs>) Delegate.Combine(
                        this.__CursorEffectChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CursorEffectChanged =
                    (EventHandler<EditorInterfaces.CursorEffectChangedEventArgs>) Delegate.Remove(
                        this.__CursorEffectChanged, value);
            }
        }

        /// <summary>
        /// Invokes cursor-effect-changed subscribers from a snapshot of the backing field.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CursorEffectChanged(
            object value0,
            EditorInterfaces.CursorEffectChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CursorEffectChangedEventArgs> eventHandler =
                this.__CursorEffectChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Callout change event, with synchronized add and remove.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CalloutChangedArgs> CalloutChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CalloutChanged =
                    (EventHandler<EditorInterfaces.CalloutChangedArgs>) Delegate.Combine(
                        this.__CalloutChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CalloutChanged =
                    (EventHandler<EditorInterfaces.CalloutChangedArgs>) Delegate.Remove(
                        this.__CalloutChanged, value);
            }
        }

        /// <summary>
        /// The backing field is read once into a local, then invoked if non-null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CalloutChanged(
            object value0,
            EditorInterfaces.CalloutChangedArgs value1
        )
        {
            EventHandler<EditorInterfaces.CalloutChangedArgs> eventHandler = this.__CalloutChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Transition change event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.TransitionChangedArgs>
            TransitionChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__TransitionChanged =
                    (EventHandler<EditorInterfaces.TransitionChangedArgs>) Delegate.Combine(
                        this.__TransitionChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__TransitionChanged =
                    (EventHandler<EditorInterfaces.TransitionChangedArgs>) Delegate.Remove(
                        this.__TransitionChanged, value);
            }
        }

        /// <summary>
        /// Raises TransitionChanged from a snapshot, so concurrent unsubscribes cannot cause a null
        /// call.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_TransitionChanged(
            object value0,
            EditorInterfaces.TransitionChangedArgs value1
        )
        {
            EventHandler<EditorInterfaces.TransitionChangedArgs> eventHandler =
                this.__TransitionChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Group change event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.GroupChangedArgs> GroupChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__GroupChanged =
                    (EventHandler<EditorInterfaces.GroupChangedArgs>) Delegate.Combine(this.__GroupChanged,
                        value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__GroupChanged =
                    (EventHandler<EditorInterfaces.GroupChangedArgs>) Delegate.Remove(this.__GroupChanged,
                        value);
            }
        }

        /// <summary>
        /// Invokes group-changed subscribers when any are present.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_GroupChanged(
            object value0,
            EditorInterfaces.GroupChangedArgs value1
        )
        {
            EventHandler<EditorInterfaces.GroupChangedArgs> eventHandler = this.__GroupChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by KeyframeRemovedHandler with the media id, keyframe id and converted keyframe
        /// type.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.KeyframeRemovedEventArgs>
            KeyframeRemoved
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__KeyframeRemoved =
                    (EventHandler<EditorInterfaces.KeyframeRemovedEventArgs>) Delegate.Combine(
                        this.__KeyframeRemoved,
                        value
                    );
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__KeyframeRemoved =
                    (EventHandler<EditorInterfaces.KeyframeRemovedEventArgs>) Delegate.Remove(
                        this.__KeyframeRemoved,
                        value
                    );
            }
        }

        /// <summary>
        /// Invokes keyframe-removed subscribers with the args built by the handler.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_KeyframeRemoved(
            object value0,
            EditorInterfaces.KeyframeRemovedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.KeyframeRemovedEventArgs> eventHandler =
                this.__KeyframeRemoved;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Keyframe move event, with the same lock-and-replace subscription handling as the rest.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.KeyframeMovedEventArgs> KeyframeMoved
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__KeyframeMoved =
                    (EventHandler<EditorInterfaces.KeyframeMovedEventArgs>) Delegate.Combine(
                        this.__KeyframeMoved, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__KeyframeMoved =
                    (EventHandler<EditorInterfaces.KeyframeMovedEventArgs>) Delegate.Remove(
                        this.__KeyframeMoved, value);
            }
        }

        /// <summary>
        /// Snapshot, null check and invoke, like every other raise method here.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_KeyframeMoved(
            object value0,
            EditorInterfaces.KeyframeMovedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.KeyframeMovedEventArgs> eventHandler =
                this.__KeyframeMoved;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by DoubleKeyframeChangedHandler, whose args also report whether the change
        /// happened while trimming.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.DoubleKeyframeChangedEventArgs>
            DoubleKeyframeChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__DoubleKeyframeChanged = (EventHandler<
                    EditorInterfaces.DoubleKeyframeChangedEventArgs>) Delegate.Combine(
                    this.__DoubleKeyframeChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__DoubleKeyframeChanged = (EventHandler<
                    EditorInterfaces.DoubleKeyframeChangedEventArgs>) Delegate.Remove(
                    this.__DoubleKeyframeChanged, value);
            }
        }

        /// <summary>
        /// Invokes double-keyframe-changed subscribers from a local copy of the field.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_DoubleKeyframeChanged(
            object value0,
            EditorInterfaces.DoubleKeyframeChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.DoubleKeyframeChangedEventArgs> eventHandler =
                this.__DoubleKeyframeChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by DoubleKeyframeAddedHandler.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.DoubleKeyframeAddedEventArgs>
            DoubleKeyframeAdded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__DoubleKeyframeAdded =
                    (EventHandler<EditorInterfaces.DoubleKeyframeAddedEventArgs>) Delegate.Combine(
                        this.__DoubleKeyframeAdded, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__DoubleKeyframeAdded =
                    (EventHandler<EditorInterfaces.DoubleKeyframeAddedEventArgs>) Delegate.Remove(
                        this.__DoubleKeyframeAdded, value);
            }
        }

        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_DoubleKeyframeAdded(
            object value0,
            EditorInterfaces.DoubleKeyframeAddedEventArgs value1
        )
        {
            // Uses var but behaves exactly like the other raise methods: one read of the field, a
            // null check, then the invoke.
            var eventHandler = this.__DoubleKeyframeAdded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by MediaWaveFormIdChangedHandler with the media id and the waveform id.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaWaveformIdEventArgs>
            MediaWaveformIdChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaWaveformIdChanged = (EventHandler<
                    EditorInterfaces.MediaWaveformIdEventArgs>) Delegate.Combine(
                    this.__MediaWaveformIdChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaWaveformIdChanged = (EventHandler<
                    EditorInterfaces.MediaWaveformIdEventArgs>) Delegate.Remove(
                    this.__MediaWaveformIdChanged, value);
            }
        }

        /// <summary>
        /// Invokes waveform-id subscribers when the list is non-null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaWaveformIdChanged(
            object value0,
            EditorInterfaces.MediaWaveformIdEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaWaveformIdEventArgs> eventHandler =
                this.__MediaWaveformIdChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by MediaElementAudioEffectsChangedHandler with a flag saying whether the media
        /// has audio effects.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.MediaAudioEffectsChangedEventArgs>
            MediaAudioEffectsChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaAudioEffectsChanged = (EventHandler<
                    EditorInterfaces.MediaAudioEffectsChangedEventArgs>) Delegate.Combine(
                    this.__MediaAudioEffectsChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaAudioEffectsChanged = (EventHandler<
                    EditorInterfaces.MediaAudioEffectsChangedEventArgs>) Delegate.Remove(
                    this.__MediaAudioEffectsChanged, value);
            }
        }

        /// <summary>
        /// Copy-then-invoke for audio-effect changes.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaAudioEffectsChanged(
            object value0,
            EditorInterfaces.MediaAudioEffectsChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaAudioEffectsChangedEventArgs> eventHandler =
                this.__MediaAudioEffectsChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Visual effects change event, with the same synchronized accessors.
        /// </summary>
        public virtual event
            EventHandler<EditorInterfaces.MediaVisualEffectsChangedEventArgs>
            MediaVisualEffectsChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__MediaVisualEffectsChanged = (EventHandler<
                    EditorInterfaces.MediaVisualEffectsChangedEventArgs>) Delegate.Combine(
                    this.__MediaVisualEffectsChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__MediaVisualEffectsChanged = (EventHandler<
                    EditorInterfaces.MediaVisualEffectsChangedEventArgs>) Delegate.Remove(
                    this.__MediaVisualEffectsChanged, value);
            }
        }

        /// <summary>
        /// Invokes visual-effects subscribers from a snapshot of the backing field.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_MediaVisualEffectsChanged(
            object value0,
            EditorInterfaces.MediaVisualEffectsChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.MediaVisualEffectsChangedEventArgs> eventHandler =
                this.__MediaVisualEffectsChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Single-caption addition event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CaptionAddedEventArgs> CaptionAdded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CaptionAdded = (EventHandler<EditorInterfaces.CaptionAddedEventArgs>) Delegate
                    .Combine(this.__CaptionAdded, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CaptionAdded = (EventHandler<EditorInterfaces.CaptionAddedEventArgs>) Delegate
                    .Remove(this.__CaptionAdded, value);
            }
        }

        /// <summary>
        /// Raises CaptionAdded when at least one handler is subscribed.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CaptionAdded(
            object value0,
            EditorInterfaces.CaptionAddedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CaptionAddedEventArgs> eventHandler = this.__CaptionAdded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Event for several captions added at once, separate from the single-caption CaptionAdded.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CaptionsAddedEventArgs> CaptionsAdded
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CaptionsAdded =
                    (EventHandler<EditorInterfaces.CaptionsAddedEventArgs>) Delegate.Combine(
                        this.__CaptionsAdded, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CaptionsAdded =
                    (EventHandler<EditorInterfaces.CaptionsAddedEventArgs>) Delegate.Remove(
                        this.__CaptionsAdded, value);
            }
        }

        /// <summary>
        /// Invokes captions-added subscribers from a local copy.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CaptionsAdded(
            object value0,
            EditorInterfaces.CaptionsAddedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CaptionsAddedEventArgs> eventHandler =
                this.__CaptionsAdded;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Caption removal event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CaptionsRemovedEventArgs> CaptionsRemoved
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CaptionsRemoved =
                    (EventHandler<EditorInterfaces.CaptionsRemovedEventArgs>) Delegate.Combine(
                        this.__CaptionsRemoved, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CaptionsRemoved =
                    (EventHandler<EditorInterfaces.CaptionsRemovedEventArgs>) Delegate.Remove(
                        this.__CaptionsRemoved, value);
            }
        }

        /// <summary>
        /// Snapshot, null check and invoke for caption removal.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CaptionsRemoved(
            object value0,
            EditorInterfaces.CaptionsRemovedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CaptionsRemovedEventArgs> eventHandler =
                this.__CaptionsRemoved;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Caption keyframe change event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CaptionKeyframeChangedEventArgs>
            CaptionKeyframeChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CaptionKeyframeChanged = (EventHandler<
                    EditorInterfaces.CaptionKeyframeChangedEventArgs>) Delegate.Combine(
                    this.__CaptionKeyframeChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CaptionKeyframeChanged = (EventHandler<
                    EditorInterfaces.CaptionKeyframeChangedEventArgs>) Delegate.Remove(
                    this.__CaptionKeyframeChanged, value);
            }
        }

        /// <summary>
        /// Invokes caption-keyframe-changed subscribers when any exist.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CaptionKeyframeChanged(
            object value0,
            EditorInterfaces.CaptionKeyframeChangedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CaptionKeyframeChangedEventArgs> eventHandler =
                this.__CaptionKeyframeChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised by CaptionKeyframeMovedHandler with the media id, keyframe id and new position.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.CaptionKeyframeMovedEventArgs>
            CaptionKeyframeMoved
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__CaptionKeyframeMoved = (EventHandler<
                    EditorInterfaces.CaptionKeyframeMovedEventArgs>) Delegate.Combine(
                    this.__CaptionKeyframeMoved, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__CaptionKeyframeMoved = (EventHandler<
                    EditorInterfaces.CaptionKeyframeMovedEventArgs>) Delegate.Remove(
                    this.__CaptionKeyframeMoved, value);
            }
        }

        /// <summary>
        /// Invokes caption-keyframe-moved subscribers with the handler's args.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_CaptionKeyframeMoved(
            object value0,
            EditorInterfaces.CaptionKeyframeMovedEventArgs value1
        )
        {
            EventHandler<EditorInterfaces.CaptionKeyframeMovedEventArgs> eventHandler =
                this.__CaptionKeyframeMoved;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Raised from StitchInfoChangedHandler, which StitchedMediaAddedHandler also calls. A
        /// stitch addition and a stitch change therefore reach subscribers as this same event.
        /// </summary>
        public virtual event EventHandler<EditorInterfaces.StitchInfoChangedEventArgs>
            StitchInfoChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] add
            {
                this.__StitchInfoChanged =
                    (EventHandler<EditorInterfaces.StitchInfoChangedEventArgs>) Delegate.Combine(
                        this.__StitchInfoChanged, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] remove
            {
                this.__StitchInfoChanged =
                    (EventHandler<EditorInterfaces.StitchInfoChangedEventArgs>) Delegate.Remove(
                        this.__StitchInfoChanged, value);
            }
        }

        /// <summary>
        /// Copy-then-invoke. For a stitch addition, this runs before the reporter is passed to the
        /// mixer.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        protected virtual void raise_StitchInfoChanged(object value0,
            EditorInterfaces.StitchInfoChangedEventArgs value1)
        {
            EventHandler<EditorInterfaces.StitchInfoChangedEventArgs> eventHandler =
                this.__StitchInfoChanged;
            if (eventHandler != null)
            {
                eventHandler(value0, value1);
            }
        }

        /// <summary>
        /// Builds the 33 callback delegates, each bound to an instance handler, then allocates a
        /// GCHandle of the default kind for each one. If a delegate is handed to unmanaged code as
        /// a function pointer, only a managed reference keeps it from being collected, and these
        /// handles supply that reference until Cleanup frees them. Adding a callback means adding
        /// its field, its construction here and its Alloc line.
        /// </summary>
        private unsafe void createDelegates()
        {
            this._trackChangedDelegate = new TrackChangedDelegate(this.TrackChangedHandler);
            this._trackHiddenChangedDelegate =
                new TrackHiddenChangedDelegate(this.TrackHiddenChangedHandler);
            this._trackLockedChangedDelegate =
                new TrackLockedChangedDelegate(this.TrackLockedChangedHandler);
            this._mediaElementAddedDelegate =
                new MediaElementAddedDelegate(this.MediaElementAddedHandler);
            this._mediaElementRemovedDelegate =
                new MediaElementRemovedDelegate(this.MediaElementRemovedHandler);
            this._mediaElementMovedDelegate =
                new MediaElementMovedDelegate(this.MediaElementMovedHandler);
            this._mediaElementAudioEffectsChangedDelegate =
                new MediaElementAudioEffectsChangedDelegate(this.MediaElementAudioEffectsChangedHandler);
            this._mediaWaveFormIdChangedDelegate =
                new MediaWaveformIdChangedDelegate(this.MediaWaveFormIdChangedHandler);
            this._mediaElementVisualEffectsChangedDelegate =
                new MediaElementVisualEffectsChangedDelegate(
                    this.MediaElementVisualEffectsChangedHandler);
            this._mediaElementChangedDelegate =
                new MediaElementChangedDelegate(this.MediaElementChangedHandler);
            this._cursorClickTimesLoadedDelegate =
                new CursorClickTimesLoadedDelegate(this.CursorClickTimesLoadedHandler);
            this._appliedSmartFocusDelegate =
                new AppliedSmartFocusDelegate(this.AppliedSmartFocusHandler);
            this._zoomPanAddedDelegate =
                new ZoomPanAddedDelegate(this.ZoomPanAddedHandler);
            this._zoomPanRemovedDelegate =
                new ZoomPanRemovedDelegate(this.ZoomPanRemovedHandler);
            this._zoomPanChangedDelegate =
                new ZoomPanChangedDelegate(this.ZoomPanChangedHandler);
            this._zoomPanInterpolaterChangedDelegate =
                new ZoomPanInterpolaterChangedDelegate(this.ZoomPanInterpolaterChangedHandler);
            this._cursorEffectAddedDelegate =
                new CursorEffectAddedDelegate(this.CursorEffectAddedHandler);
            this._cursorEffectRemovedDelegate =
                new CursorEffectRemovedDelegate(this.CursorEffectRemovedHandler);
            this._cursorEffectChangedDelegate =
                new CursorEffectChangedDelegate(this.CursorEffectChangedHandler);
            this._calloutChangedDelegate =
                new CalloutChangedDelegate(this.CalloutChangedHandler);
            this._transitionChangedDelegate =
                new TransitionChangedDelegate(this.TransitionChangedHandler);
            this._groupAddedDelegate =
                new GroupAddedDelegate(this.GroupAddedHandler);
            this._groupChangedDelegate =
                new GroupChangedDelegate(this.GroupChangedHandler);
            this._keyframeRemovedDelegate =
                new KeyframeRemovedDelegate(this.KeyframeRemovedHandler);
            this._doubleKeyframeAddedDelegate =
                new DoubleKeyframeAddedDelegate(this.DoubleKeyframeAddedHandler);
            this._doubleKeyframeChangedDelegate =
                new DoubleKeyframeChangedDelegate(this.DoubleKeyframeChangedHandler);
            this._captionAddedDelegate =
                new CaptionAddedDelegate(this.CaptionAddedHandler);
            this._captionsAddedMediaDelegate =
                new CaptionsAddedToMediaDelegate(this.CaptionsAddedMediaHandler);
            this._captionsRemovedMediaDelegate =
                new CaptionsRemovedFromMediaDelegate(this.CaptionsRemovedMediaHandler);
            this._captionKeyframeChangedDelegate =
                new CaptionKeyframeChangedDelegate(this.CaptionKeyframeChangedHandler);
            this._captionKeyframeMovedDelegate =
                new CaptionKeyframeMovedDelegate(this.CaptionKeyframeMovedHandler);
            this._stitchedMediaAddedDelegate = new StitchedMediaAddedDelegate(this.StitchedMediaAddedHandler);
            this._stitchInfoChangedDelegate = new StitchInfoChangedDelegate(this.StitchInfoChangedHandler);
            // The allocation order differs from the construction order above. Nothing depends on
            // it, because Cleanup frees the whole list without regard to which delegate each
            // handle belongs to.
            this._GCHandleList.Add(GCHandle.Alloc(this._trackChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._trackHiddenChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._trackLockedChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementRemovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementMovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._cursorClickTimesLoadedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._appliedSmartFocusDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaWaveFormIdChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementAudioEffectsChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._mediaElementVisualEffectsChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._zoomPanAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._zoomPanRemovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._zoomPanChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._zoomPanInterpolaterChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._cursorEffectAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._cursorEffectRemovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._cursorEffectChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._calloutChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._transitionChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._groupAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._groupChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._keyframeRemovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._doubleKeyframeAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._doubleKeyframeChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._captionAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._captionsAddedMediaDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._captionsRemovedMediaDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._captionKeyframeChangedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._captionKeyframeMovedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._stitchedMediaAddedDelegate));
            this._GCHandleList.Add(GCHandle.Alloc(this._stitchInfoChangedDelegate));
        }

        /// <summary>
        /// Copies a 4x4 TransformMatrix into a WPF Matrix3D by reading all 16 elements through
        /// TransformMatrixHelper.GetElement. The first index selects the Matrix3D column and the
        /// second the row, so M14 comes from (3, 0) and M41 from (0, 3). Matrix3D keeps its
        /// translation in M41, M42 and M43, so values stored at (0, 3), (1, 3) and (2, 3) become
        /// OffsetX, OffsetY and OffsetZ. The source is only read, never written, and must point to
        /// valid memory.
        /// </summary>
        private unsafe Matrix3D ConvertMatrix(TransformMatrix* sourceMatrix)
        {
            double* m44 = TransformMatrixHelper.GetElement(sourceMatrix, 3U, 3U);
            double* m43 = TransformMatrixHelper.GetElement(sourceMatrix, 2U, 3U);
            double* m42 = TransformMatrixHelper.GetElement(sourceMatrix, 1U, 3U);
            double* m41 = TransformMatrixHelper.GetElement(sourceMatrix, 0U, 3U);
            double* m34 = TransformMatrixHelper.GetElement(sourceMatrix, 3U, 2U);
            double* m33 = TransformMatrixHelper.GetElement(sourceMatrix, 2U, 2U);
            double* m32 = TransformMatrixHelper.GetElement(sourceMatrix, 1U, 2U);
            double* m31 = TransformMatrixHelper.GetElement(sourceMatrix, 0U, 2U);
            double* m24 = TransformMatrixHelper.GetElement(sourceMatrix, 3U, 1U);
            double* m23 = TransformMatrixHelper.GetElement(sourceMatrix, 2U, 1U);
            double* m22 = TransformMatrixHelper.GetElement(sourceMatrix, 1U, 1U);
            double* m21 = TransformMatrixHelper.GetElement(sourceMatrix, 0U, 1U);
            double* m14 = TransformMatrixHelper.GetElement(sourceMatrix, 3U, 0U);
            double* m13 = TransformMatrixHelper.GetElement(sourceMatrix, 2U, 0U);
            double* m12 = TransformMatrixHelper.GetElement(sourceMatrix, 1U, 0U);
            double* m11 = TransformMatrixHelper.GetElement(sourceMatrix, 0U, 0U);
            // Matrix3D's constructor takes its arguments in row order, M11 through M44. That is
            // why the pointers are dereferenced in this sequence rather than in the order they
            // were fetched.
            Matrix3D matrix = new Matrix3D(*m11, *m12, *m13, *m14, *m21, *m22, *m23,
                *m24, *m31, *m32, *m33, *m34, *m41, *m42, *m43, *m44);
            return matrix;
        }

        /// <summary>
        /// Builds a MediaTransform by reading doubles straight from the MediaProperties memory at
        /// fixed byte offsets, so every offset must match that structure's layout exactly; a
        /// shifted field yields wrong values rather than an error. Scale fills bytes 0 to 23,
        /// offset 32 to 55, rotation 56 to 79 and shear 80 to 103, and opacity is the double at
        /// 136. Bytes 24 to 31 and 104 to 135 are not read.
        /// </summary>
        private unsafe EditorInterfaces.MediaTransform ConvertMediaTransform(MediaProperties* props)
        {
            byte* data = (byte*)props;
            var transform = new EditorInterfaces.MediaTransform
            {
                ScaleX = *(double*)data,
                ScaleY = *(double*)(data + 8),
                ScaleZ = *(double*)(data + 16),
                OffsetX = *(double*)(data + 32),
                OffsetY = *(double*)(data + 40),
                OffsetZ = *(double*)(data + 48),
                RotationX = *(double*)(data + 56),
                RotationY = *(double*)(data + 64),
                RotationZ = *(double*)(data + 72),
                ShearXY = *(double*)(data + 80),
                ShearXZ = *(double*)(data + 88),
                ShearYZ = *(double*)(data + 96),
                Opacity = *(double*)(data + 136)
            };
            return transform;
        }

        /// <summary>
        /// With MarshalAs U1 the flag crosses interop as a single byte, and any nonzero byte
        /// arrives as true. The int track id is cast to ObjectId before the event is raised.
        /// </summary>
        private unsafe void TrackHiddenChangedHandler(int trackId,
            [MarshalAs(UnmanagedType.U1)] bool isHidden)
        {
            var eventArgs = new EditorInterfaces.TrackHiddenChangedEventArgs();
            eventArgs.TrackId = (ObjectId)trackId;
            eventArgs.IsHidden = isHidden;
            this.raise_TrackHiddenChanged(this, eventArgs);
        }

        /// <summary>
        /// Same conversion as the hidden-flag handler: the id is cast to ObjectId and the one-byte
        /// flag is copied as is.
        /// </summary>
        private unsafe void TrackLockedChangedHandler(int trackId,
            [MarshalAs(UnmanagedType.U1)] bool isLocked)
        {
            var eventArgs = new EditorInterfaces.TrackLockedChangedEventArgs();
            eventArgs.TrackId = (ObjectId)trackId;
            eventArgs.IsLocked = isLocked;
            this.raise_TrackLockedChanged(this, eventArgs);
        }

        /// <summary>
        /// Arguments arrive as media, source track, destination track. The args put the source in
        /// TrackId, so moving media 5 from track 1 to track 2 yields TrackId 1, ToTrackId 2 and
        /// MediaId 5.
        /// </summary>
        private unsafe void MediaElementMovedHandler(int mediaId, int fromTrackId, int toTrackId)
        {
            var eventArgs = new EditorInterfaces.MediaMovedToTrackEventArgs();
            eventArgs.TrackId = (ObjectId)fromTrackId;
            eventArgs.ToTrackId = (ObjectId)toTrackId;
            eventArgs.MediaId = (ObjectId)mediaId;
            this.raise_MediaMovedToTrack(this, eventArgs);
        }

        /// <summary>
        /// Only the media id is known here, so only MediaId is set on the args.
        /// </summary>
        private unsafe void AppliedSmartFocusHandler(int mediaId)
        {
            var eventArgs = new EditorInterfaces.TimelineMediaEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            this.raise_AutoAppliedSmartFocusToMedia(this, eventArgs);
        }

        /// <summary>
        /// Both ids go through the same ObjectId cast used for tracks. A waveform id of 0 is passed
        /// on like any other value.
        /// </summary>
        private unsafe void MediaWaveFormIdChangedHandler(int mediaId, int waveformId)
        {
            var eventArgs = new EditorInterfaces.MediaWaveformIdEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.WaveformId = (ObjectId)waveformId;
            this.raise_MediaWaveformIdChanged(this, eventArgs);
        }

        /// <summary>
        /// The one-byte flag tells subscribers whether the media now has audio effects at all, not
        /// which effects changed.
        /// </summary>
        private unsafe void MediaElementAudioEffectsChangedHandler(int mediaId,
            [MarshalAs(UnmanagedType.U1)] bool mediaHasAudioEffects)
        {
            var eventArgs = new EditorInterfaces.MediaAudioEffectsChangedEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.MediaHasAudioEffects = mediaHasAudioEffects;
            this.raise_MediaAudioEffectsChanged(this, eventArgs);
        }

        /// <summary>
        /// The keyframe type crosses from EditorMediaLib.KeyframeType to
        /// EditorDataTypes.KeyframeType by a plain numeric cast, so the two enums must keep the
        /// same underlying value for each member. A value defined in only one enum passes through
        /// as an unnamed number rather than failing.
        /// </summary>
        private unsafe void KeyframeRemovedHandler(int mediaId, int keyframeId, EditorMediaLib.KeyframeType type)
        {
            var eventArgs = new EditorInterfaces.KeyframeRemovedEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.KeyframeId = (ObjectId)keyframeId;
            eventArgs.KeyframeType = (EditorDataTypes.KeyframeType)type;
            this.raise_KeyframeRemoved(this, eventArgs);
        }

        /// <summary>
        /// Reads a DoubleKeyframeInfo by offset: three ints at 0, 4 and 8 for media id, keyframe id
        /// and keyframe type, then doubles at 16, 24 and 32. Bytes 12 to 15 are not read. If the
        /// first three ints are 7, 12 and 2, the event reports media 7, keyframe 12 and type value
        /// 2.
        /// </summary>
        private unsafe void DoubleKeyframeAddedHandler(DoubleKeyframeInfo* info)
        {
            byte* data = (byte*)info;
            EditorInterfaces.DoubleKeyframeAddedEventArgs eventArgs =
                new EditorInterfaces.DoubleKeyframeAddedEventArgs();
            eventArgs.MediaId = (ObjectId)(*(int*)data);
            eventArgs.KeyframeId = (ObjectId)(*(int*)(data + 4));
            eventArgs.KeyframeType =
                (EditorDataTypes.KeyframeType)(*(int*)(data + 8));
            // The double at offset 16 becomes Time here, while DoubleKeyframeChangedHandler
            // exposes the same slot as ParametricTime.
            eventArgs.Time = *(double*)(data + 16);
            eventArgs.ParameterTime = *(double*)(data + 24);
            eventArgs.Value = *(double*)(data + 32);
            this.raise_DoubleKeyframeAdded(this, eventArgs);
        }

        /// <summary>
        /// Uses the same layout as DoubleKeyframeAddedHandler, plus a single byte at offset 40. The
        /// assignment order differs from the added handler, but each property reads the same
        /// offset.
        /// </summary>
        private unsafe void DoubleKeyframeChangedHandler(DoubleKeyframeInfo* info)
        {
            byte* data = (byte*)info;
            EditorInterfaces.DoubleKeyframeChangedEventArgs eventArgs =
                new EditorInterfaces.DoubleKeyframeChangedEventArgs();
            eventArgs.MediaId = (ObjectId)(*(int*)data);
            eventArgs.KeyframeId = (ObjectId)(*(int*)(data + 4));
            eventArgs.Value = *(double*)(data + 32);
            eventArgs.ParameterTime = *(double*)(data + 24);
            eventArgs.ParametricTime = *(double*)(data + 16);
            eventArgs.KeyframeType =
                (EditorDataTypes.KeyframeType)(*(int*)(data + 8));
            // Any nonzero byte at offset 40 counts as true, so 1 and 255 both report trimming.
            eventArgs.IsTrimming = *(data + 40) != 0;
            this.raise_DoubleKeyframeChanged(this, eventArgs);
        }

        /// <summary>
        /// The 64-bit position is copied into Time with no scaling or conversion.
        /// </summary>
        private unsafe void CaptionKeyframeMovedHandler(int mediaId, int keyframeId, long position)
        {
            var eventArgs = new EditorInterfaces.CaptionKeyframeMovedEventArgs();
            eventArgs.MediaId = (ObjectId)mediaId;
            eventArgs.KeyframeId = (ObjectId)keyframeId;
            eventArgs.Time = position;
            this.raise_CaptionKeyframeMoved(this, eventArgs);
        }

        /// <summary>
        /// Raises StitchInfoChanged first, through StitchInfoChangedHandler, so subscribers see the
        /// stitch info even when the mixer step is skipped. The reporter pointer at byte offset 8
        /// is then passed to the mixer gate's SetReporter, but only while the weakly held
        /// BaseStarGate is still alive. If that gate has been collected, the reporter is not
        /// forwarded and no error is raised.
        /// </summary>
        private unsafe void StitchedMediaAddedHandler(StitchedMediaInfo* info)
        {
            StitchInfoChangedHandler(info);
            // Target is read once into a local, so the null check and the call use the same object
            // even if a collection happens in between.
            var baseStarGate = _BaseStarGate.Target as BaseStarGate;
            if (baseStarGate != null)
            {
                // The field at offset 8 is read as a pointer-sized value. Only the address is
                // forwarded to the mixer, not the data it points to.
                Reporter* reporter = *(Reporter**)((byte*)info + 8);
                baseStarGate.GetMixerGate().SetReporter((void*)reporter);
            }
        }

        /// <summary>
        /// Reads the media id and mixer id as ints at offsets 0 and 4 and the trim offset as a
        /// 64-bit value at offset 16. Bytes 8 to 15 are not read here, though
        /// StitchedMediaAddedHandler reads a pointer from offset 8 of the same structure.
        /// </summary>
        private unsafe void StitchInfoChangedHandler(StitchedMediaInfo* info)
        {
            byte* data = (byte*)info;
            var stitchInfoChangedEventArgs = new EditorInterfaces.StitchInfoChangedEventArgs();
            stitchInfoChangedEventArgs.MediaId = (ObjectId)(*(int*)data);
            stitchInfoChangedEventArgs.MixerId = (ObjectId)(*(int*)(data + 4));
            stitchInfoChangedEventArgs.TrimOffset = *(long*)(data + 16);
            this.raise_StitchInfoChanged(this, stitchInfoChangedEventArgs);
        }

        /// <summary>
        /// Both branches free the callback handles through Cleanup and then dispose the base. The
        /// base call sits in a finally block, so it runs even if freeing a handle throws. The
        /// disposing branch goes through the private Dispose, which reaches the same Cleanup.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try {
                    this.Cleanup();
                } finally {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Callback signatures. Pointer parameters give the handlers direct access to structures
        /// they read by offset, and MarshalAs U1 marks each bool as a single byte when the delegate
        /// is called through interop.
        /// </summary>
        private unsafe delegate void TrackChangedDelegate(TrackInfo* trackInfo);
        private delegate void TrackHiddenChangedDelegate(int trackId,
            [MarshalAs(UnmanagedType.U1)] bool isHidden);
        private delegate void TrackLockedChangedDelegate(int trackId, [MarshalAs(UnmanagedType.U1)] bool isLocked
        );
        /// <summary>
        /// Besides the media info pointer, this callback receives a pointer to a boost
        /// shared-pointer wrapper for a reporter.
        /// </summary>
        private unsafe delegate void MediaElementAddedDelegate(int mediaId, int trackId, MediaInfo* info, boost.sharedPtrReporter_t* newReporter);
        private unsafe delegate void MediaElementRemovedDelegate(int mediaId, int trackId, MediaInfo* info);
        private delegate void MediaElementMovedDelegate(int mediaId, int fromTrackId, int toTrackId);
        private delegate void MediaElementAudioEffectsChangedDelegate(int mediaId,
            [MarshalAs(UnmanagedType.U1)] bool mediaHasAudioEffects);
        private delegate void MediaWaveformIdChangedDelegate(int mediaId, int waveformId);
        private unsafe delegate void MediaElementVisualEffectsChangedDelegate(VisualEffectsInfo* visualEffectsInfo);
        private unsafe delegate void MediaElementChangedDelegate(int mediaId, int trackId, MediaInfo* info);
        private unsafe delegate void CursorClickTimesLoadedDelegate(CursorClickTimesInfo* info);
        private delegate void AppliedSmartFocusDelegate(int mediaId);
        /// <summary>
        /// ZoomPanInfo is passed by value while the time range arrives by pointer. The changed
        /// variant below adds a one-byte flag named valueChanged.
        /// </summary>
        private unsafe delegate void ZoomPanAddedDelegate(ZoomPanInfo info, TimeRange* range);
        private delegate void ZoomPanRemovedDelegate(ZoomPanInfo info);
        private unsafe delegate void ZoomPanChangedDelegate(ZoomPanInfo info, TimeRange* range,
            [MarshalAs(UnmanagedType.U1)] bool valueChanged);
        private unsafe delegate void ZoomPanInterpolaterChangedDelegate(ZoomPanInfo info, TimeRange* range);
        /// <summary>
        /// Cursor effect callbacks mirror the zoom-pan ones: info by value, range by pointer, and
        /// an extra flag on the changed variant.
        /// </summary>
        private unsafe delegate void CursorEffectAddedDelegate(CursorEffectInfo info, TimeRange* range);
        private delegate void CursorEffectRemovedDelegate(CursorEffectInfo info);
        private unsafe delegate void CursorEffectChangedDelegate(CursorEffectInfo info, TimeRange* range,
            [MarshalAs(UnmanagedType.U1)] bool valueChanged);
        private unsafe delegate void CalloutChangedDelegate(int mediaId, CalloutInfo* info);
        private unsafe delegate void TransitionChangedDelegate(int mediaId, TransitionInfo* info);
        private unsafe delegate void GroupAddedDelegate(GroupInfo* p0);
        private unsafe delegate void GroupChangedDelegate(GroupInfo* p0);
        /// <summary>
        /// Takes the EditorMediaLib keyframe type, which KeyframeRemovedHandler casts numerically
        /// to the EditorDataTypes enum.
        /// </summary>
        private delegate void KeyframeRemovedDelegate(int mediaId, int keyframeId, EditorMediaLib.KeyframeType type);
        private unsafe delegate void DoubleKeyframeAddedDelegate(DoubleKeyframeInfo* info);
        private unsafe delegate void DoubleKeyframeChangedDelegate(DoubleKeyframeInfo* info);
        private unsafe delegate void CaptionAddedDelegate(CaptionInfo* info);
        private unsafe delegate void CaptionsAddedToMediaDelegate(std.mediaInfoPtr_t* info);
        private unsafe delegate void CaptionsRemovedFromMediaDelegate(std.mediaInfoPtr_t* info);
        /// <summary>
        /// The caption text arrives as a pointer to a std vector of char.
        /// </summary>
        private unsafe delegate void CaptionKeyframeChangedDelegate(int mediaId, int captionKeyframeId, std.vectorChar_t* text);
        private delegate void CaptionKeyframeMovedDelegate(int mediaId, int keyframeId, long position);
        /// <summary>
        /// Both stitch callbacks take the same StitchedMediaInfo pointer type, which lets
        /// StitchedMediaAddedHandler pass its pointer straight to StitchInfoChangedHandler.
        /// </summary>
        private unsafe delegate void StitchedMediaAddedDelegate(StitchedMediaInfo* info);
        private unsafe delegate void StitchInfoChangedDelegate(StitchedMediaInfo* info);
    }
}
