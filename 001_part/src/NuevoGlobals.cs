using System.Windows.Interop;

/// <summary>
/// The production-wizard page's gate and the window source that hosts its WPF page inside the
/// native container window.
/// </summary>
class NuevoGlobals
{
    public static EditorInterop.NuevoGate NuevoGate;

    public static HwndSource HwndSource;
}
