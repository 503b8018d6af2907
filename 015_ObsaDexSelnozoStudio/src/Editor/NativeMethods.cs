namespace ObsaDex.SelnozoStudio.Editor
{
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Win32 calls of the editor. The cursor is read from the system, since WPF's Mouse.GetPosition
    /// is not updated while a drag holds the mouse.
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// Main frame commands the timeline sends to the native host; 001 maps each to its command id.
        /// </summary>
        public enum MainframeCommand
        {
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out POINT point);

        /// <summary>
        /// The cursor position relative to the given visual.
        /// </summary>
        public static Point GetMousePosition(Visual relativeTo)
        {
            POINT point;
            GetCursorPos(out point);
            return relativeTo.PointFromScreen(new Point(point.X, point.Y));
        }
    }
}
