using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.Editor
{
    public static class Util
    {
        /// <summary>
        /// Determine whether the user is pressing a "multiple selection" key (shift or control)
        /// </summary>
        /// <returns>true if the user is pressing the multiple selection key; false otherwise.</returns>
        public static bool IsMultipleSelectionKeyDown()
        {
            // Either modifier alone counts, so Shift+Control or any extra modifier such as Alt
            // still reports true.
            return (Keyboard.Modifiers & ModifierKeys.Shift) != 0 || (Keyboard.Modifiers & ModifierKeys.Control) != 0;
        }
    }
}
