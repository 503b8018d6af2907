using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;

namespace InProductNotifications
{
    /// <summary>
    /// Win32 calls of the popup: the work area of the monitor under a rect, and activating the
    /// popup's window.
    /// </summary>
    public static class NativeMethods
    {
        private const uint MONITOR_DEFAULTTONEAREST = 2;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromRect(ref RECT lprc, uint dwFlags);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// The work area (without the taskbar) of the monitor nearest to the rect.
        /// </summary>
        public static Rect GetMonitorRectFromRect(Rect rect)
        {
            var source = new RECT { Left = (int)rect.Left, Top = (int)rect.Top, Right = (int)rect.Right, Bottom = (int)rect.Bottom };
            var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
            GetMonitorInfo(MonitorFromRect(ref source, MONITOR_DEFAULTTONEAREST), ref info);
            return new Rect(info.rcWork.Left, info.rcWork.Top, info.rcWork.Right - info.rcWork.Left, info.rcWork.Bottom - info.rcWork.Top);
        }

        /// <summary>
        /// Brings the open popup's window to the foreground, so it gets the focus.
        /// </summary>
        public static void ActivatePopup(Popup popup)
        {
            var source = PresentationSource.FromVisual(popup.Child) as HwndSource;
            if (source != null)
            {
                SetForegroundWindow(source.Handle);
            }
        }
    }
}
