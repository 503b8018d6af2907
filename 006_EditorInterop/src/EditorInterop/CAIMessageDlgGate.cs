using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using WPFElements.Dialogs;

namespace EditorInterop
{
  /// <summary>
  /// The CAI message dialog's gate, as the save tip and trial watermark gates: the engine is handed
  /// the open-dialog callback, the dialog's Get Help goes back to the engine's callback, and whether
  /// the user chose to enter a key is returned to the engine.
  /// </summary>
  public unsafe class CAIMessageDlgGate : BaseGate, ICAIMessageDlg
  {
    public CAIMessageDlgGate()
    {
      // Make sure we have a strong reference to our delegate that will not get GC'd
      _openDialogDelegate = new OpenDialogDelegate(OpenDialogHandler);
      _openDialogHandle = GCHandle.Alloc(_openDialogDelegate);
    }

    public override void SetProjectManager(void* projectManager)
    {
      base.SetProjectManager(projectManager);
      HandCallbacks(getProjectManager(), "ICAIMessageDlgBehavior", _openDialogDelegate);
    }

    public override void ClearProjectManager()
    {
      ClearCAIMessageDlgCallbacks();
      base.ClearProjectManager();
    }

    public virtual void OnGetHelpClicked()
    {
      EditorMediaLib.ProjectManager.FromPointer(_CAIMessageDlgCallback).Call("ICAIMessageDlgCallback", nameof(OnGetHelpClicked));
    }

    private delegate bool OpenDialogDelegate(int hMainWnd, void* pCAIMessageDlgCallback);

    private bool OpenDialogHandler(int hMainWnd, void* pCAIMessageDlgCallback)
    {
      _CAIMessageDlgCallback = (EditorMediaLib.ICAIMessageDlgCallback*)pCAIMessageDlgCallback;
      CAIMessageDlg dialog = new CAIMessageDlg(this);
      new WindowInteropHelper(dialog).Owner = (IntPtr)hMainWnd;
      return dialog.ShowDialog() == true;
    }

    private void ClearCAIMessageDlgCallbacks()
    {
      if (getProjectManager() != null)
        Engine.Call("ICAIMessageDlgBehavior", "ClearCallbacks");
    }

    protected override void Dispose(bool disposing)
    {
      // Callbacks are cleared before the handles are freed, so native code never calls a delegate
      // that may be collected.
      try
      {
        ClearCAIMessageDlgCallbacks();
        if (_openDialogHandle.IsAllocated)
          _openDialogHandle.Free();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    // We need to keep a strong reference to the delegate to prevent GC from collecting it
    // while native code holds an IntPtr to it.
    private readonly OpenDialogDelegate _openDialogDelegate;
    private GCHandle _openDialogHandle;
    private EditorMediaLib.ICAIMessageDlgCallback* _CAIMessageDlgCallback;
  }
}
