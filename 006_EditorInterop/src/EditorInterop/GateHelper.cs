/*
 * Converts a native GDI+ bitmap into a frozen WPF BitmapSource. An HBITMAP is taken from the
 * bitmap, copied into the BitmapSource, and deleted afterwards. If GDI+ cannot produce the
 * HBITMAP, null is returned.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace EditorInterop
{
    /// <summary>
    /// Turns a native GDI+ thumbnail bitmap into a WPF image.
    /// </summary>
    internal static class GateHelper
    {
        /// <summary>
        /// DeleteObject frees the HBITMAP made for the copy, because CreateBitmapSourceFromHBitmap
        /// does not take ownership of it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        public static unsafe BitmapSource ThumbnailPtrToBitmap(void* thumbnail)
        {
            return ThumbnailPtrToBitmap((Gdiplus.Bitmap*)thumbnail);
        }

        public static unsafe BitmapSource ThumbnailPtrToBitmap(Gdiplus.Bitmap* thumbnail)
        {
            HBITMAP__* hbitmap = null;
            Gdiplus.Color background = default(Gdiplus.Color);
            // GDI+ fills transparent pixels with the given background, which here is
            // default(Color).
            if (Module1.BitmapGetHbitmap(thumbnail, &background, &hbitmap) != Gdiplus.Status.Ok)
                return null;
            try
            {
                BitmapSource bitmap = Imaging.CreateBitmapSourceFromHBitmap((IntPtr)hbitmap, IntPtr.Zero,
                    Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                // Freezing makes the image read-only, so it can be used on threads other than the
                // one that created it.
                bitmap.Freeze();
                return bitmap;
            }
            finally
            {
                // This runs whether or not the copy succeeds, so the HBITMAP is freed on both
                // paths.
                DeleteObject((IntPtr)hbitmap);
            }
        }
    }
}
