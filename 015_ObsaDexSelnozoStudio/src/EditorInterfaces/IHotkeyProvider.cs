/*
 * Provides display text for the extend-frame and split hotkeys.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface IHotkeyProvider
    {
        string ExtendFrameText { get; }
        string SplitText { get; }

    }
}
