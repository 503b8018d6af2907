using System;
using System.Drawing;

namespace InProductNotifications
{
    /// <summary>
    /// The screen's DPI as a scale against 96 DPI.
    /// </summary>
    public static class DPIHelper
    {
        public static void GetDPIScale(out double xScale, out double yScale)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                xScale = graphics.DpiX / 96.0;
                yScale = graphics.DpiY / 96.0;
            }
        }
    }
}
