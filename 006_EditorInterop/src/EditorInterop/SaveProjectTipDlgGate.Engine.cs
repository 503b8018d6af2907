/*
 * Connects the save tip dialog to the engine. The engine is given the open-dialog callback, which
 * stores the engine's save tip callback and shows the dialog modally over the main window. The
 * dialog's hyperlink and show-again clicks are then passed back through that stored callback.
 */
using System;
using System.Windows.Interop;
using WPFElements.Dialogs;

namespace EditorInterop
{
  /// <summary>
  /// The other half of the gate: the engine is handed the open-dialog callback, and the dialog's
  /// clicks go back to the engine's save tip callback.
  /// </summary>
  public unsafe partial class SaveProjectTipDlgGate
  {
    private void SetSaveProjectTipDlgBehaviorCallbacks()
    {
      // Only a function pointer reaches the engine, so _openDialogDelegate must stay referenced
      // while the engine can call it.
      HandCallbacks(getProjectManager(), "ISaveProjectTipDlgBehavior", _openDialogDelegate);
    }

    private void ClearSaveProjectTipDlgCallbacks()
    {
      // This is skipped when no project manager is set, since Engine would have nothing to call.
      if (getProjectManager() != null)
        Engine.Call("ISaveProjectTipDlgBehavior", "ClearCallbacks");
    }

    private void OpenDialogHandler(int hMainWnd, std.WideString* strLang, std.WideString* imagePath, void* pSaveProjectTipCallback)
    {
      // The callback is stored before the dialog exists, so clicks made during ShowDialog have it
      // to call.
      SetSaveProjectTipCallback(pSaveProjectTipCallback);
      SaveProjectTipDlg dialog = new SaveProjectTipDlg(this, Module1.WideStringToManaged(imagePath));
      // Making the native main window the owner keeps the dialog above that window.
      new WindowInteropHelper(dialog).Owner = (IntPtr)hMainWnd;
      // The dialog's result is not passed back; only the clicks reach the engine.
      dialog.ShowDialog();
    }

    public virtual void OnClickedProjectSaveTipHyperlink()
    {
      EditorMediaLib.ProjectManager.FromPointer(_SaveProjectTipCallback).Call("ISaveProjectTipCallback", nameof(OnClickedProjectSaveTipHyperlink));
    }

    public virtual void OnClickedProjectShowTipAgain(bool bShowAgain)
    {
      EditorMediaLib.ProjectManager.FromPointer(_SaveProjectTipCallback).Call("ISaveProjectTipCallback", nameof(OnClickedProjectShowTipAgain), bShowAgain);
    }
  }
}
