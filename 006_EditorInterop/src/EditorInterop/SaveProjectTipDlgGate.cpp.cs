using EditorGate;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace EditorInterop
{
  public unsafe partial class SaveProjectTipDlgGate : BaseGate, ObsaDex.SelnozoStudio.EditorInterfaces.IProjectSaveTipDlg 
  { 
    #region ctor/dtor
    /// <summary>
    /// Builds and pins the dialog delegate; if this throws, the finally releases the base resources
    /// itself because no instance reaches the caller to be disposed.
    /// </summary>
    public SaveProjectTipDlgGate()
    {
      // Release the base resources if the following lines throw an exception, 
      // because the user won't be able to Dispose this class.
      bool bCalledDisposeFalse = false;
      try
      {
        // This list will hold references to all pinned delegates while we are using them in
        // native code.
        _GCHandleList = new List<GCHandle>();
  			
			  // Make sure we have a strong reference to our delegate that will not get GC'd
        OpenDialogDelegate openDialogDelegate = new OpenDialogDelegate(OpenDialogHandler);
			  _openDialogDelegate = openDialogDelegate;
	      
        GCHandle openDialogHandle = GCHandle.Alloc(openDialogDelegate);
        _GCHandleList.Add(openDialogHandle);		
        // Set only after the handle is in the list, so the finally treats any earlier throw as a
        // failed construction.
        bCalledDisposeFalse = true;
      }
      finally
      {
        if (bCalledDisposeFalse == false)
        {
          base.Dispose(true);
        }
      }  
    }

    private void DisposeManaged()
    {
      DisposeCore();
    }

    /// <summary>
    /// Shared by both dispose paths: callbacks are cleared before the handles are freed, so native
    /// code is never left holding a delegate that may be collected.
    /// </summary>
    private void DisposeCore()
    {
      // Ok for unmanaged code to clean up, we need to set the callbacks to nullptr
      ClearSaveProjectTipDlgCallbacks();

      // Frees every handle in the list but leaves the entries in place, so a second call would
      // free them again.
      for(int i = 0 ; i<_GCHandleList.Count;++i)
      {
        GCHandle handle = _GCHandleList[i];
        handle.Free();
      }
    }

    #endregion

    #region Non-Static Methods
    public override void SetReporter(void* reporter)
    {
    }

    public override void SetProjectManager(void* projectManger)
    {
      base.SetProjectManager(projectManger);
      // Callbacks are registered only after the base holds the project manager, since they are
      // hooked into it.
      SetSaveProjectTipDlgBehaviorCallbacks();
    }

    public override void ClearProjectManager()
    {
      // Reverse order of SetProjectManager: callbacks are unhooked while the project manager is
      // still set.
      ClearSaveProjectTipDlgCallbacks();
      base.ClearProjectManager();
    }

    /// <summary>
    /// Adds a second delegate and handle to the list; the field then points at the new one while
    /// the old handle stays pinned until disposal.
    /// </summary>
    private void createDelegates()
    { 
      // Make sure we have a strong reference to our delegate that will not get GC'd
      // Already done in the first ctor
      OpenDialogDelegate openDialogDelegate = new OpenDialogDelegate(OpenDialogHandler);
      _openDialogDelegate = openDialogDelegate;

      GCHandle openDialogHandle = GCHandle.Alloc(openDialogDelegate);
      _GCHandleList.Add(openDialogHandle);
    }

    private void SetSaveProjectTipCallback(void* pSaveProjectTipCallback)
    {
      // A null pointer leaves the previously stored callback unchanged.
      if(pSaveProjectTipCallback != null)
      {
        _SaveProjectTipCallback = ((EditorMediaLib.ISaveProjectTipCallback*)(System.IntPtr)pSaveProjectTipCallback);
      }
    }	
    #endregion

    private unsafe delegate void OpenDialogDelegate(int hMainWnd, std.WideString *strLang, std.WideString *imagePath, void* pSaveProjectTipCallback);

    [HandleProcessCorruptedStateExceptions]	
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Both branches end in base.Dispose so base resources are released even when the local
      // cleanup throws.
      if (disposing)
      {
        try
        {
          DisposeManaged();
        }
        finally
        {
          base.Dispose(true);
        }
      }
      else
      {
        try
        {
          DisposeCore();
        }
        finally
        {
          base.Dispose(false);
        }
      }
    }

    #region Non-Static Members
		// We need to keep strong references to the delegates to prevent GC from colleting them
    // while native code holds an IntPtr to it.
			  
    private OpenDialogDelegate _openDialogDelegate;
    private IList<GCHandle> _GCHandleList;
    private EditorMediaLib.ISaveProjectTipCallback* _SaveProjectTipCallback;

	#endregion
	}
}
