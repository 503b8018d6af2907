/*
 * Turns native mixer callbacks into managed events. The constructor wraps two handler methods in
 * delegates and holds each with a GCHandle so the garbage collector keeps them alive. When a track
 * is added, the handler copies the native track info into event args. It then hands the new
 * reporter pointer to the owning star gate's track gate, if that object is still alive, and raises
 * TrackAdded. Removal raises TrackRemoved with only the id, and disposal frees the handles.
 */
namespace EditorInterop {
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.ExceptionServices;
  using System.Collections;
  using System.Collections.Generic;

  using ObsaDex.SelnozoStudio;
  using ObsaDex.SelnozoStudio.EditorDataTypes;
  using ObsaDex.SelnozoStudio.EditorInterfaces;

  using System.Runtime.CompilerServices;
  using System.Windows;


  public partial class MixerGate : BaseGate, IMixer {
    public MixerGate(BaseStarGate baseStarGate) {
      bool release = false;

      try {
        _GCHandleList = new List<GCHandle>();

        // A weak reference keeps this gate from holding the star gate alive, so TrackAddedHandler
        // must check Target for null.
        _BaseStarGate = new WeakReference(baseStarGate);

        createDelegates();

        // Set release flag to true since constructor created without throwing an exception.
        release = true;
      }
      finally {
        if (!release)
          // Constructor is throwing an exception, so dispose this object.
          Dispose(true);
      }
    }

    #region IDisposable override members

    /// <summary>
    /// Both branches free the handles through finalize before the base class runs. The finally
    /// still calls base.Dispose(true) after the early return in the disposing branch.
    /// </summary>
    [HandleProcessCorruptedStateExceptions] protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        try {
          onDispose();
          return;
        }
        finally {
          base.Dispose(true);
        }
      }

      try {
        finalize();
      }
      finally {
        base.Dispose(disposing);
      }
    }

    #endregion // IDisposable override members

    #region Dispose members

    private void onDispose() {
      finalize();
    }

    private void finalize() {
      // Release all GCHandles held for the delegates passed to the unmanaged side.
      for (int i = 0; i < _GCHandleList.Count; i++) {
        var handle = _GCHandleList[i];
        handle.Free();
      }
    }

    #endregion // Dispose members

    #region IMixer Members

    [method: MethodImpl(MethodImplOptions.Synchronized)]
    public virtual event EventHandler<TrackAddedEventArgs> TrackAdded;

    /// <summary>
    /// Copying the event to a local means a subscriber leaving between the null check and the call
    /// cannot cause a NullReferenceException.
    /// </summary>
    [SpecialName]
    protected virtual void raise_TrackAdded(object value0, TrackAddedEventArgs value1) {
      var handler = TrackAdded;

      if (handler != null)
        handler(value0, value1);
    }

    [method: MethodImpl(MethodImplOptions.Synchronized)]
    public virtual event EventHandler<TrackEventArgs> TrackRemoved;

    [SpecialName]
    protected virtual void raise_TrackRemoved(object value0, TrackEventArgs value1) {
      var handler = TrackRemoved;

      if (handler != null)
        handler(value0, value1);
    }

    #endregion // IMixer Members

    #region Private members

    /// <summary>
    /// Each delegate is kept in a field and also held by a GCHandle in _GCHandleList, which
    /// finalize later frees.
    /// </summary>
    unsafe private void createDelegates() {
      _trackAddedDelegate = new TrackAddedDelegate(TrackAddedHandler);

      _trackRemovedDelegate = new TrackRemovedDelegate(TrackRemovedHandler);

      var expressionGCHandleA = GCHandle.Alloc(_trackAddedDelegate);
      _GCHandleList.Add(expressionGCHandleA);

      var expressionGCHandleB = GCHandle.Alloc(_trackRemovedDelegate);
      _GCHandleList.Add(expressionGCHandleB);
    }

    unsafe delegate void TrackAddedDelegate(EditorMediaLib.TrackInfo* trackInfo, boost.jf* newReporter);

    /// <summary>
    /// Invoked from native code when a track is added; the event args carry the native track info.
    /// </summary>
    unsafe void TrackAddedHandler(EditorMediaLib.TrackInfo* trackInfo, boost.jf* newTrackReporter) {
      var tEvent = new TrackAddedEventArgs();
      tEvent.TrackId = new ObjectId(trackInfo->TrackId);
      tEvent.MixerId = new ObjectId(trackInfo->MixerId);
      tEvent.TrackIndex = trackInfo->TrackIndex;
      // The track name is the only field that needs conversion; it is read from the native wide
      // string by address.
      tEvent.TrackName = Module1.WideStringToManaged(&trackInfo->TrackName);
      tEvent.TrackHeight = trackInfo->TrackHeight;
      tEvent.IsHidden = trackInfo->IsHidden;
      tEvent.IsLocked = trackInfo->IsLocked;

      // The new track's reporter goes to the track gate.
      var baseStarGate = _BaseStarGate.Target as BaseStarGate;
      // If the star gate has been collected, the reporter is not passed on, but TrackAdded is
      // still raised.
      if (baseStarGate != null)
        baseStarGate.GetTrackGate().SetReporter((void*)newTrackReporter);

      raise_TrackAdded(this, tEvent);
    }

    delegate void TrackRemovedDelegate(int trackId);

    void TrackRemovedHandler(int trackId) {
      var tEvent = new TrackEventArgs();
      // Removal carries only the integer id, so the event args hold just a TrackId built from it.
      var objId = new ObjectId(trackId);
      tEvent.TrackId = objId;

      raise_TrackRemoved(this, tEvent);
    }

    #endregion // Private members

    /// <summary>
    /// This list is filled by createDelegates and read by finalize.
    /// </summary>
    IList<GCHandle> _GCHandleList;
    WeakReference _BaseStarGate;

    TrackAddedDelegate _trackAddedDelegate;
    TrackRemovedDelegate _trackRemovedDelegate;
  }
}
