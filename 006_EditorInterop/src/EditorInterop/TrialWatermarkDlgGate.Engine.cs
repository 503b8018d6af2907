using System;
using System.Windows.Interop;
using EditorGate;
using WPFElements.Dialogs;

namespace EditorInterop
{
  /// <summary>
  /// The other half of the gate: the engine is handed the open-dialog callback, and the dialog's
  /// key check and usage events go back to the engine's trial watermark callback.
  /// </summary>
  public unsafe partial class TrialWatermarkDlgGate
  {
    private void SetTrialWatermarkDlgBehaviorCallbacks()
    {
      HandCallbacks(getProjectManager(), "ITrialWatermarkDlgBehavior", _openDialogDelegate);
    }

    private void ClearTrialWatermarkDlgBehaviorCallbacks()
    {
      if (getProjectManager() != null)
        Engine.Call("ITrialWatermarkDlgBehavior", "ClearCallbacks");
    }

    private TrialWatermarkDialogResult OpenDialogHandler(int hMainWnd, std.WideString* redirectUrl, void* pTrialWatermarkDlg)
    {
      _TrialWatermarkDlgCallback = (EditorMediaLib.ITrialWatermarkDlgCallback*)pTrialWatermarkDlg;
      TrialWatermarkDlg dialog = new TrialWatermarkDlg(Module1.WideStringToManaged(redirectUrl), this);
      new WindowInteropHelper(dialog).Owner = (IntPtr)hMainWnd;
      dialog.ShowDialog();
      return (TrialWatermarkDialogResult)dialog.GetResult();
    }

    public virtual bool ValidateLicenseKey(string strKey)
    {
      return EditorMediaLib.ProjectManager.FromPointer(_TrialWatermarkDlgCallback).Query<bool>("ITrialWatermarkDlgCallback", nameof(ValidateLicenseKey), strKey);
    }

    public virtual void SignalTrackerbirdEvent(TrialWatermarkTrackerbirdEvent tbevent)
    {
      EditorMediaLib.ProjectManager.FromPointer(_TrialWatermarkDlgCallback).Call("ITrialWatermarkDlgCallback", nameof(SignalTrackerbirdEvent), tbevent);
    }
  }
}
