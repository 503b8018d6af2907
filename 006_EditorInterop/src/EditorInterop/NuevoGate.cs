/*
 * Turns callbacks into .NET events for a NuevoPage UI that the constructor creates and hands a
 * reference to this gate. Seven private delegate instances are bound to handler methods. Each
 * handler packs its arguments into an EventArgs object and raises the matching public event, so
 * subscribers only see plain events. The constructor allocates a GCHandle for every delegate and
 * keeps it in a list, so the delegates stay reachable until disposal frees those handles. Two
 * setters store raw interface pointers. Dispose(true) disposes the page and frees the handles,
 * while Dispose(false) frees only the handles.
 */
using System;
using System.Runtime.CompilerServices;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.EditorUI.ProductionWizardUI;
namespace EditorInterop
{

    public partial class NuevoGate : INuevo, System.IDisposable
    {


        /// <summary>
        /// Add and remove are marked Synchronized, so they lock on the instance. Two threads
        /// subscribing at once therefore cannot overwrite each other's Combine result.
        /// </summary>
        public virtual event EventHandler<InitNuevoUIEventArgs> InitNuevoUI
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                // Delegate.Combine returns a new delegate rather than changing the old one, so the
                // field must be reassigned. Combining with a null field yields value itself.
                m_InitNuevoUI = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.InitNuevoUIEventArgs>)(System.Delegate)System.Delegate.Combine(m_InitNuevoUI, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                // Removing a handler that was never added leaves the list unchanged. Removing the
                // last handler sets the field back to null.
                m_InitNuevoUI = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.InitNuevoUIEventArgs>)(System.Delegate)System.Delegate.Remove(m_InitNuevoUI, value);
                
                }
    

	}


        /// <summary>
        /// Invokes every subscriber in subscription order, with value0 as the sender. When there
        /// are no subscribers the call does nothing.
        /// </summary>
        protected virtual void raise_InitNuevoUI (object value0, InitNuevoUIEventArgs value1)
        {
// Copying the field to a local means a concurrent remove between the null check and the call
// cannot turn the invocation into a null dereference.
var handler = m_InitNuevoUI;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        /// <summary>
        /// Same synchronized add/remove and copy-then-invoke raise pattern as InitNuevoUI, backed
        /// by m_RequestNuevoUIUpdate.
        /// </summary>
        public virtual event EventHandler<RequestNuevoUIUpdateEventArgs> RequestNuevoUIUpdate
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_RequestNuevoUIUpdate = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.RequestNuevoUIUpdateEventArgs>)(System.Delegate)System.Delegate.Combine(m_RequestNuevoUIUpdate, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_RequestNuevoUIUpdate = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.RequestNuevoUIUpdateEventArgs>)(System.Delegate)System.Delegate.Remove(m_RequestNuevoUIUpdate, value);
                
                }
    

	}


        protected virtual void raise_RequestNuevoUIUpdate (object value0, RequestNuevoUIUpdateEventArgs value1)
        {
var handler = m_RequestNuevoUIUpdate;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        public virtual event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidDimensions
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_UpdateValidDimensions = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidDimensionsEventArgs>)(System.Delegate)System.Delegate.Combine(m_UpdateValidDimensions, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_UpdateValidDimensions = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidDimensionsEventArgs>)(System.Delegate)System.Delegate.Remove(m_UpdateValidDimensions, value);
                
                }
    

	}


        protected virtual void raise_UpdateValidDimensions (object value0, UpdateValidDimensionsEventArgs value1)
        {
var handler = m_UpdateValidDimensions;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        public virtual event EventHandler<UpdateValidBitrateEventArgs> UpdateValidBitrate
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_UpdateValidBitrate = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidBitrateEventArgs>)(System.Delegate)System.Delegate.Combine(m_UpdateValidBitrate, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_UpdateValidBitrate = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidBitrateEventArgs>)(System.Delegate)System.Delegate.Remove(m_UpdateValidBitrate, value);
                
                }
    

	}


        protected virtual void raise_UpdateValidBitrate (object value0, UpdateValidBitrateEventArgs value1)
        {
var handler = m_UpdateValidBitrate;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        /// <summary>
        /// Uses the same UpdateValidDimensionsEventArgs type as UpdateValidDimensions but has its
        /// own backing field, so subscribers to one event never receive the other's notifications.
        /// </summary>
        public virtual event EventHandler<UpdateValidDimensionsEventArgs> UpdateValidEmbedDimensions
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_UpdateValidEmbedDimensions = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidDimensionsEventArgs>)(System.Delegate)System.Delegate.Combine(m_UpdateValidEmbedDimensions, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_UpdateValidEmbedDimensions = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateValidDimensionsEventArgs>)(System.Delegate)System.Delegate.Remove(m_UpdateValidEmbedDimensions, value);
                
                }
    

	}


        protected virtual void raise_UpdateValidEmbedDimensions (object value0, UpdateValidDimensionsEventArgs value1)
        {
var handler = m_UpdateValidEmbedDimensions;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        public virtual event EventHandler<UpdateCaptionBarAreaProportionEventArgs> UpdateCaptionBarAreaProportion
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_UpdateCaptionBarAreaProportion = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateCaptionBarAreaProportionEventArgs>)(System.Delegate)System.Delegate.Combine(m_UpdateCaptionBarAreaProportion, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_UpdateCaptionBarAreaProportion = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateCaptionBarAreaProportionEventArgs>)(System.Delegate)System.Delegate.Remove(m_UpdateCaptionBarAreaProportion, value);
                
                }
    

	}


        protected virtual void raise_UpdateCaptionBarAreaProportion (object value0, UpdateCaptionBarAreaProportionEventArgs value1)
        {
var handler = m_UpdateCaptionBarAreaProportion;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        public virtual event EventHandler<UpdateControllerHeightEventArgs> UpdateControllerHeight
                {
[MethodImpl(MethodImplOptions.Synchronized)]
add
                {
                m_UpdateControllerHeight = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateControllerHeightEventArgs>)(System.Delegate)System.Delegate.Combine(m_UpdateControllerHeight, value);
                
                }

            [MethodImpl(MethodImplOptions.Synchronized)]
remove
                {
                m_UpdateControllerHeight = (System.EventHandler<ObsaDex.SelnozoStudio.EditorInterfaces.UpdateControllerHeightEventArgs>)(System.Delegate)System.Delegate.Remove(m_UpdateControllerHeight, value);
                
                }
    

	}


        protected virtual void raise_UpdateControllerHeight (object value0, UpdateControllerHeightEventArgs value1)
        {
var handler = m_UpdateControllerHeight;
if ((handler != null))
        {
        handler(value0, value1);
        };
        
        }



        /// <summary>
        /// Private callback signatures matching the handler methods. This one takes a display mode
        /// and two raw bundle pointers, which is why it is unsafe; the other six take nothing or
        /// only ints and a double.
        /// </summary>
        private unsafe delegate void InitNuevoUIDelegate (EditorMediaLib.NuevoTypes.NuevoDisplayMode displayMode, EditorMediaLib.NuevoRestrictionBundle* restrictionBundle, EditorMediaLib.NuevoValueBundle* valueBundle);





        private delegate void RequestNuevoUIDelegate ();





        private delegate void UpdateCaptionAreaProportionDelegate (double dProportion);





        private delegate void UpdateControllerHeightDelegate (int nControllerHeight);





        private delegate void UpdateValidBitrateDelegate (int nBitrate);





        private delegate void UpdateValidDimensionsDelegate (int newWidth, int newHeight);





        private delegate void UpdateValidEmbedDimensionsDelegate (int newWidth, int newHeight);





        /// <summary>
        /// Backing fields for the seven events. Each starts null and stays null until its first
        /// subscription.
        /// </summary>
        private EventHandler<InitNuevoUIEventArgs> m_InitNuevoUI;





        private EventHandler<RequestNuevoUIUpdateEventArgs> m_RequestNuevoUIUpdate;





        private EventHandler<UpdateValidDimensionsEventArgs> m_UpdateValidDimensions;





        private EventHandler<UpdateValidBitrateEventArgs> m_UpdateValidBitrate;





        private EventHandler<UpdateValidDimensionsEventArgs> m_UpdateValidEmbedDimensions;





        private EventHandler<UpdateCaptionBarAreaProportionEventArgs> m_UpdateCaptionBarAreaProportion;





        private EventHandler<UpdateControllerHeightEventArgs> m_UpdateControllerHeight;





        /// <summary>
        /// Strong references to the callback delegates built in createDelegates. The GCHandles also
        /// keep each delegate alive until freeGCHandles runs, even if the gate itself becomes
        /// unreachable.
        /// </summary>
        private InitNuevoUIDelegate _initNuevoUIDelegate;





        private RequestNuevoUIDelegate _requestNuevoUIDelegate;





        private UpdateValidDimensionsDelegate _updateValidDimensionsDelegate;





        private UpdateValidBitrateDelegate _updateValidBitrateDelegate;





        private UpdateValidEmbedDimensionsDelegate _updateValidEmbedDimensionsDelegate;





        private UpdateCaptionAreaProportionDelegate _updateCaptionAreaProportionDelegate;





        private UpdateControllerHeightDelegate _updateControllerHeightDelegate;





        /// <summary>
        /// Holds one handle per callback delegate, which makes seven after construction.
        /// freeGCHandles empties it.
        /// </summary>
        private System.Collections.Generic.IList<System.Runtime.InteropServices.GCHandle> _GCHandleList;





        /// <summary>
        /// Raw pointer supplied through SetNuevoConfigUpdater; it stays null until a non-null value
        /// is set. Dispose neither releases nor clears it.
        /// </summary>
        private unsafe EditorMediaLib.INuevoConfigUpdater* _NuevoConfigUpdater;





        /// <summary>
        /// Raw pointer supplied through SetMP4Constraints, with the same null and disposal
        /// behaviour as _NuevoConfigUpdater.
        /// </summary>
        private unsafe EditorMediaLib.IMP4Constraints* _MP4Constraints;





        /// <summary>
        /// Created in the constructor and set back to null when the gate is disposed.
        /// </summary>
        private NuevoPage _NuevoUI;





        /// <summary>
        /// Returns null once the gate has been disposed with disposing true.
        /// </summary>
        public virtual NuevoPage nuevoUI
                {
get 
                {
                return _NuevoUI;
                
                }

	}




        /// <summary>
        /// When diposing is true, disposes the page if it implements IDisposable and then drops the
        /// reference. Unlike disposeImpl, it leaves the GCHandles untouched.
        /// </summary>
        private void dispose ([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool diposing)
        {
if (diposing)
        {
        // The local copy is checked and disposed before the field is cleared, so a later call
        // finds null and skips the page.
        var page = _NuevoUI;
        if ((page != null))
        {
        if ((page) is System.IDisposable)
        {
        ((System.IDisposable)(page)).Dispose();
        };
        _NuevoUI = null;
        };
        
        };
        
        }





        /// <summary>
        /// Must run after _GCHandleList exists, because each Alloc result is appended to it. A
        /// second call would replace the delegate fields and add seven more handles to the list.
        /// </summary>
        private unsafe void createDelegates ()
        {
_initNuevoUIDelegate = new InitNuevoUIDelegate(this.InitNuevoUIHandler);
_requestNuevoUIDelegate = new RequestNuevoUIDelegate(this.RequestNuevoUIHandler);
_updateValidDimensionsDelegate = new UpdateValidDimensionsDelegate(this.UpdateValidDimensionsHandler);
_updateValidBitrateDelegate = new UpdateValidBitrateDelegate(this.UpdateValidBitrateHandler);
_updateValidEmbedDimensionsDelegate = new UpdateValidEmbedDimensionsDelegate(this.UpdateValidEmbedDimensionsHandler);
// The caption delegate field is bound to UpdateCaptionBarAreaProportionHandler, which raises
// UpdateCaptionBarAreaProportion.
_updateCaptionAreaProportionDelegate = new UpdateCaptionAreaProportionDelegate(this.UpdateCaptionBarAreaProportionHandler);
_updateControllerHeightDelegate = new UpdateControllerHeightDelegate(this.UpdateControllerHeightHandler);
// GCHandle.Alloc with no type argument creates a Normal handle. It does not pin the delegate, but
// it keeps it from being collected until Free is called.
System.Runtime.InteropServices.GCHandle initHandle = System.Runtime.InteropServices.GCHandle.Alloc(_initNuevoUIDelegate);
_GCHandleList.Add(initHandle);
System.Runtime.InteropServices.GCHandle requestHandle = System.Runtime.InteropServices.GCHandle.Alloc(_requestNuevoUIDelegate);
_GCHandleList.Add(requestHandle);
System.Runtime.InteropServices.GCHandle dimensionsHandle = System.Runtime.InteropServices.GCHandle.Alloc(_updateValidDimensionsDelegate);
_GCHandleList.Add(dimensionsHandle);
System.Runtime.InteropServices.GCHandle bitrateHandle = System.Runtime.InteropServices.GCHandle.Alloc(_updateValidBitrateDelegate);
_GCHandleList.Add(bitrateHandle);
System.Runtime.InteropServices.GCHandle embedDimensionsHandle = System.Runtime.InteropServices.GCHandle.Alloc(_updateValidEmbedDimensionsDelegate);
_GCHandleList.Add(embedDimensionsHandle);
System.Runtime.InteropServices.GCHandle captionHandle = System.Runtime.InteropServices.GCHandle.Alloc(_updateCaptionAreaProportionDelegate);
_GCHandleList.Add(captionHandle);
System.Runtime.InteropServices.GCHandle controllerHandle = System.Runtime.InteropServices.GCHandle.Alloc(_updateControllerHeightDelegate);
_GCHandleList.Add(controllerHandle);
        
        }





        /// <summary>
        /// The page is disposed before the handles are released. After both steps, nuevoUI returns
        /// null and the handle list is empty.
        /// </summary>
        private void disposeImpl ()
        {
if (_NuevoUI != null)
        {
        if ((_NuevoUI) is System.IDisposable)
        {
        ((System.IDisposable)(_NuevoUI)).Dispose();
        };
        _NuevoUI = null;
        };
        freeGCHandles();
        
        }





        /// <summary>
        /// Both native pointers start null, the page receives this gate, and the handle list is
        /// created before createDelegates, which appends to it.
        /// </summary>
        public unsafe NuevoGate ()
        {
_NuevoConfigUpdater = null;
_MP4Constraints = null;
// NuevoPage is constructed with this gate, so the page exists before any delegate or handle does.
_NuevoUI = new NuevoPage(this);
_GCHandleList = new System.Collections.Generic.List<System.Runtime.InteropServices.GCHandle>();
createDelegates();
        
        }





        /// <summary>
        /// Frees each handle in list order and then clears the list, so a repeated call finds Count
        /// zero and frees nothing.
        /// </summary>
        private void freeGCHandles ()
        {
int index = 0;
// The guard keeps the do-while from indexing into an empty list. With seven handles, the body runs
// for index 0 through 6.
if (index < _GCHandleList.Count)
        {
        do 
        {
        System.Runtime.InteropServices.GCHandle free_GCHandle = _GCHandleList[index];
        free_GCHandle.Free();
        index++;
        }while (index < _GCHandleList.Count);
        
        };
        // Clearing drops the entries whose handles were just freed, leaving Count at zero for any
        // later call.
        _GCHandleList.Clear();
        
        }





        //----------------------------------------------------------------------
        //  Callback Funtions
        //----------------------------------------------------------------------

        private void RequestNuevoUIHandler ()
        {
// The request carries no data. A fresh, empty args object is sent each time, with this gate as the
// sender.
RequestNuevoUIUpdateEventArgs settings = new RequestNuevoUIUpdateEventArgs();
raise_RequestNuevoUIUpdate(this, settings);
        
        }





        /// <summary>
        /// Copies width and height unchanged into the args. For example, 1280 and 720 arrive on
        /// UpdateValidDimensions as ValidWidth 1280 and ValidHeight 720.
        /// </summary>
        private void UpdateValidDimensionsHandler (int newWidth, int newHeight)
        {
UpdateValidDimensionsEventArgs settings = new UpdateValidDimensionsEventArgs();
settings.ValidWidth = newWidth;
settings.ValidHeight = newHeight;
raise_UpdateValidDimensions(this, settings);
        
        }





        /// <summary>
        /// Passes the bitrate through as ValidBitrate with no range check.
        /// </summary>
        private void UpdateValidBitrateHandler (int nBitrate)
        {
UpdateValidBitrateEventArgs settings = new UpdateValidBitrateEventArgs();
settings.ValidBitrate = nBitrate;
raise_UpdateValidBitrate(this, settings);
        
        }





        /// <summary>
        /// Packs the arguments the same way as UpdateValidDimensionsHandler but raises
        /// UpdateValidEmbedDimensions instead.
        /// </summary>
        private void UpdateValidEmbedDimensionsHandler (int newWidth, int newHeight)
        {
UpdateValidDimensionsEventArgs settings = new UpdateValidDimensionsEventArgs();
settings.ValidWidth = newWidth;
settings.ValidHeight = newHeight;
raise_UpdateValidEmbedDimensions(this, settings);
        
        }





        /// <summary>
        /// The double is passed on as EmbedCaptionAreaProportion with no clamping or validation, so
        /// any value the caller sends reaches the subscribers.
        /// </summary>
        private void UpdateCaptionBarAreaProportionHandler (double dProportion)
        {
UpdateCaptionBarAreaProportionEventArgs settings = new UpdateCaptionBarAreaProportionEventArgs();
settings.EmbedCaptionAreaProportion = dProportion;
raise_UpdateCaptionBarAreaProportion(this, settings);
        
        }





        /// <summary>
        /// Passes the height straight through as ControllerHeight.
        /// </summary>
        private void UpdateControllerHeightHandler (int nControllerHeight)
        {
UpdateControllerHeightEventArgs settings = new UpdateControllerHeightEventArgs();
settings.ControllerHeight = nControllerHeight;
raise_UpdateControllerHeight(this, settings);
        
        }





        /// <summary>
        /// With disposing true, the page is disposed and the handles are freed. With false, only
        /// the handles are freed and the managed page is left alone.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute()]
        protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
if (disposing)
        {
        disposeImpl();
        }
        else
        {
        freeGCHandles();
        };
        
        }





        //----------------------------------------------------------------------
        //  Dispose
        //-----------------------------------------------------------------
        public void Dispose ()
        {
Dispose(true);
// SuppressFinalize tells the runtime not to run a finalizer for this object, because cleanup has
// already been done.
System.GC.SuppressFinalize(this);        }





        //----------------------------------------------------------------------
        //  setNuevoConfigUpdater
        //----------------------------------------------------------------------

        public unsafe void SetNuevoConfigUpdater (void* configUpdater)
        {
// A null argument is ignored, so a pointer stored earlier stays in place; this method cannot clear
// it.
if (configUpdater != null)
        {
        // The void pointer is cast to INuevoConfigUpdater* without any type check, so the caller
        // must pass an object of that type.
        _NuevoConfigUpdater = (EditorMediaLib.INuevoConfigUpdater*)configUpdater;
        };
        
        }





        //----------------------------------------------------------------------
        //  setMP4Constraints
        //----------------------------------------------------------------------

        public unsafe void SetMP4Constraints (void* mp4Constraints)
        {
// Null is ignored, as in SetNuevoConfigUpdater. The cast to IMP4Constraints* is unchecked and the
// pointer is stored as given.
if (mp4Constraints != null)
        {
        _MP4Constraints = (EditorMediaLib.IMP4Constraints*)mp4Constraints;
        };
        
        }


    }
}
