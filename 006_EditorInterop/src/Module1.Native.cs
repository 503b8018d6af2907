/*
 * Declares the unmanaged entry points that Module1's interop helpers call. Four are imported from
 * system libraries with DllImport: a C runtime exception-pointer copy, the Windows
 * multibyte-to-wide conversion and two GDI+ functions. The rest carry no DllImport;
 * MethodImplOptions.Unmanaged with PreserveSig binds them to native functions inside the same
 * image. These cover string assignment and editing, allocation, container copying and destruction.
 * Every declaration suppresses the unmanaged-code security stack walk, so callers pay no per-call
 * permission check.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

/// <summary>
/// The native functions that the interop helpers call: the C++ runtime's string, container,
/// exception and locale code and the media libraries' destructors, linked into the native image.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Cdecl matches the C runtime's export convention. With SetLastError,
    /// Marshal.GetLastWin32Error returns the thread's error code after the call.
    /// </summary>
    [DllImport("MSVCR100.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

    /// <summary>
    /// The Win32 parameters, in order, are: code page, flags, source bytes, source length (-1 for a
    /// null-terminated source), target buffer and its size in chars. A target size of 0 returns the
    /// needed length instead of converting, and a result of 0 means failure, with the reason in the
    /// last error.
    /// </summary>
    [DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    /// <summary>
    /// GDI+ flat-API calls return a status in which 0 means Ok; the cloned format is written
    /// through the second argument.
    /// </summary>
    [DllImport("gdiplus.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GdipCloneStringFormat(Gdiplus.GpStringFormat* p0, Gdiplus.GpStringFormat** p1);

    /// <summary>
    /// The third argument is the background color as ARGB, used for transparent pixels. The HBITMAP
    /// written through the second argument belongs to the caller, who frees it with DeleteObject.
    /// </summary>
    [DllImport("gdiplus.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GdipCreateHBITMAPFromBitmap(Gdiplus.GpImage* p0, HBITMAP__** p1, uint p2);

    /// <summary>
    /// Without DllImport, PreserveSig with Unmanaged binds this and the declarations below to
    /// native functions in this image. They are called with their native signatures, and the
    /// runtime does not turn a return value into an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LocaleImplIncref(std.locale._Locimp* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void IteratorBaseAssign(std._Iterator_base12* p0, std._Iterator_base12* p1);

    /// <summary>
    /// The two overloads differ by source: another native string with two unsigned values, or a raw
    /// wide-char pointer with one count. Both return a native string pointer, and
    /// NarrowStringAssignRange below follows the same pattern for narrow strings.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.WideString* WideStringAssignRange(std.WideString* p0, std.WideString* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.WideString* WideStringAssignRange(std.WideString* p0, char* p1, uint p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.NarrowString* NarrowStringAssignRange(std.NarrowString* p0, std.NarrowString* p1, uint p2, uint p3);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.NarrowString* NarrowStringAssignRange(std.NarrowString* p0, sbyte* p1, uint p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyGoogleFileType(EditorMediaLib.GoogleFileType* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestroyGoogleBasicFileType(EditorMediaLib.GoogleBasicFileType* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CopyConstructGoogleBasicFileType(EditorMediaLib.GoogleBasicFileType* p0, EditorMediaLib.GoogleBasicFileType* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void GoogleBasicFileTypeVectorReserve(std.GoogleBasicFileTypeVector* p0, uint p1);

    /// <summary>
    /// Each typed allocator takes an unsigned count and an int and returns a pointer typed to the
    /// element it allocates. AllocateBuffer instead takes only a size and returns raw bytes.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe EditorMediaLib.GoogleBasicFileType* AllocateGoogleBasicFileTypes(uint p0, int p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* AllocateWideChars(uint p0, int p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* AllocateInts(uint p0, int p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe EditorMediaLib.SnapContext* AllocateSnapContexts(uint p0, int p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* AllocateBuffer(uint p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreeBuffer(void* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void PointDestroy(CSMediaLib.Point* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.NarrowString* erase(std.NarrowString* p0, uint p1, uint p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.NarrowString* _Insert(std.NarrowString* p0, uint p1, sbyte p2);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Inc(std.adv* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Destroy(boost.jf* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void clear(std.abe* p0);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.abd* assign(std.abd* p0, std.abd* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Tidy(std.abc* p0);

    /// <summary>
    /// The trailing _Nonscalar_ptr_iterator_tag is passed by value, matching the native signature.
    /// The copy and move helpers for ints and snap contexts take a range, a target and an
    /// allocator, and return a pointer into the target.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* UninitializedCopyIntRange(std.IntConstIterator p0, std.IntConstIterator p1, int* p2, std.IntAllocator* p3, std._Nonscalar_ptr_iterator_tag p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe EditorMediaLib.SnapContext* UninitializedCopySnapContextRange(std.SnapContextConstIterator p0, std.SnapContextConstIterator p1, EditorMediaLib.SnapContext* p2, std.SnapContextAllocator* p3, std._Nonscalar_ptr_iterator_tag p4);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe EditorMediaLib.SnapContext* UninitializedMoveSnapContextRange(EditorMediaLib.SnapContext* p0, EditorMediaLib.SnapContext* p1, EditorMediaLib.SnapContext* p2, std.SnapContextAllocator* p3, int p4, std._Nonscalar_ptr_iterator_tag p5);

    /// <summary>
    /// These three _Allocate overloads differ only in the node pointer type of the second argument,
    /// which is what C# overload resolution uses to pick the native function.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.acn._Node* _Allocate(uint p0, std.acn._Node* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.acq._Node* _Allocate(uint p0, std.acq._Node* p1);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.act._Node* _Allocate(uint p0, std.act._Node* p1);

    /// <summary>
    /// This second _Destroy overload is selected by its argument types: a begin/end pair of
    /// CaptionInfo pointers plus their allocator and tag, rather than the single-argument form
    /// above.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _Destroy(EditorMediaLib.CaptionInfo* p0, EditorMediaLib.CaptionInfo* p1, std.CaptionInfoAllocator* p2, std._Nonscalar_ptr_iterator_tag p3);
}
