using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using EditorGate;
using EditorMediaLib;
using std;

namespace EditorInterop
{
  public unsafe partial class TrialWatermarkDlgGate : BaseGate, ObsaDex.SelnozoStudio.EditorInterfaces.ITrialWatermarkDlgCallback
  {
    #region ctor/dtor
    /// <summary>
    /// Same guarded construction as the save tip gate: the stored callback starts null, and on
    /// failure the base is disposed here because the caller never gets the object.
    /// </summary>
    public TrialWatermarkDlgGate()
    {
      _TrialWatermarkDlgCallback = null;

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
        // Reached only when the delegate is pinned and listed; any earlier throw disposes the
        // base.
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
    /// Clears the native callbacks before freeing the handles, so native code cannot call a
    /// delegate after its handle is released.
    /// </summary>
    private void DisposeCore()
    {
      // Ok for unmanaged code to clean up, we need to set the callbacks to nullptr
      ClearTrialWatermarkDlgBehaviorCallbacks();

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

    public override void SetProjectManager(void* projectManager)
    {
      base.SetProjectManager(projectManager);
      // The base must hold the project manager before the callbacks can be hooked into it.
      SetTrialWatermarkDlgBehaviorCallbacks();
    }

    public override void ClearProjectManager()
    {
      // Unhook before the base drops the project manager, the reverse of SetProjectManager.
      ClearTrialWatermarkDlgBehaviorCallbacks();
      base.ClearProjectManager();
    }

    /// <summary>
    /// Each call pins one more delegate; all of them stay alive until DisposeCore frees the list.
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
    #endregion

    private unsafe delegate TrialWatermarkDialogResult OpenDialogDelegate(int hMainWnd, std.WideString *redirectUrl, void* pTrialWatermarkDlg);

    [HandleProcessCorruptedStateExceptions]	
    protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // The finally runs base.Dispose with the same flag even if DisposeCore throws.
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
    private EditorMediaLib.ITrialWatermarkDlgCallback* _TrialWatermarkDlgCallback;
    private IList<GCHandle> _GCHandleList;
		#endregion
  }
}
