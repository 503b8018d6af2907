// Stands in for the native Gdiplus declarations of the editor host: opaque structs passed by pointer.

namespace Gdiplus
{
    public unsafe struct Bitmap
    {
        public GpImage* nativeImage;
        public Status lastResult;
    }
    public struct Color { }
    public struct GpImage { }
    public struct GpPath { }
    public struct GpStringFormat { }
    public unsafe struct GraphicsPath
    {
        public GpPath* nativePath;
        public Status lastResult;
    }
    public unsafe struct Image
    {
        public GpImage* nativeImage;
        public Status lastResult;
    }
    public struct Point { }
    public struct PointF { }
    public struct Size { }
    public struct SizeF { }
    public enum Status { Ok }
    public unsafe struct StringFormat
    {
        public GpStringFormat* nativeFormat;
        public Status lastError;
    }
}
