// Stands in for the native std declarations of the editor host: opaque structs passed by pointer.

namespace std
{
    public struct ContainerWndPtrAllocator { }
    public struct ContainerWndPtrVector { }
    public struct HotkeyInfoAllocator { }
    public struct IntAllocator { }
    public struct IntConstIterator { }
    public struct SnapContextAllocator { }
    public struct SnapContextConstIterator { }
    public struct SnapContextIterator { }
    public struct SnapContextVector { }
    public struct SnapContextVectorValue { }
    public struct StdString { }
    public struct _Container_base0 { }
    public struct _Exception_ptr { }
    public struct _Iterator_base0 { }
    public unsafe struct _Iterator_base12
    {
        public void* _Myproxy;
        public _Iterator_base12* _Mynextiter;
    }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Scalar_ptr_iterator_tag { }
    public struct aah { }
    public struct aai { }
    public struct DoubleVectorIterator { }
    public struct NarrowStringVector { }
    public struct NarrowStringVectorIterator { }
    public struct DoubleVectorConstIterator { }
    public struct NarrowStringVectorConstIterator { }
    public struct abc { }
    public struct abd { }
    public struct abe { }
    public struct NarrowStringAllocator { }
    public struct abi { }
    public struct abj { }
    public struct abs { }
    public struct abt { }
    public struct abu { }
    public struct abv { }
    public struct aby { }
    public struct abz { }
    public struct acc { }
    public struct CaptionInfoAllocator { }
    public unsafe struct acn
    {
        public struct _Node { }
    }
    public struct aco { }
    public struct acp { }
    public unsafe struct acq
    {
        public struct _Node { }
    }
    public struct acr { }
    public struct acs { }
    public unsafe struct act
    {
        public struct _Node { }
    }
    public struct adt { }
    public struct adu { }
    public struct adv { }
    public struct adw { }
    public struct adx { }
    public unsafe struct NarrowStringConstIterator
    {
        public sbyte* _Ptr;
    }
    public struct allocator<T> { }
    public struct basic_string<T0, T1, T2> { }
    public struct bk { }
    public unsafe struct NarrowString
    {
        public _Bxty _Bx;
        public int _Mysize;
        public int _Myres;
        /// <summary>
        /// Only the pointer arm of MSVC's 16-byte union: a narrow string with _Myres of 15 or less
        /// sits inline in these bytes, so _Ptr is then text, not an address.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)] public struct _Bxty { [System.Runtime.InteropServices.FieldOffset(0)] public sbyte* _Ptr; }
    }
    public unsafe struct WideString
    {
        public _Bxty _Bx;
        public int _Mysize;
        public int _Myres;
        /// <summary>
        /// For wide strings the inline limit is 7 characters (16 bytes / 2): with _Myres of 7 or
        /// less, _Ptr holds text, not an address.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 16)] public struct _Bxty { [System.Runtime.InteropServices.FieldOffset(0)] public char* _Ptr; }
    }
    public struct char_traits<T> { }
    public struct CharAllocator { }
    public struct WideCharAllocator { }
    public unsafe struct NarrowStringIterator
    {
        public sbyte* _Ptr;
    }
    public struct NarrowStringValue { }
    public struct WideStringValue { }
    public struct exception { }
    public unsafe struct GoogleBasicFileTypeVector
    {
        public EditorMediaLib.GoogleBasicFileType* _First;
        public EditorMediaLib.GoogleBasicFileType* _Mylast;
        public EditorMediaLib.GoogleBasicFileType* _Myend;
    }
    public unsafe struct GoogleFileTypeVector
    {
        public EditorMediaLib.GoogleFileType* _First;
        public EditorMediaLib.GoogleFileType* _Mylast;
        public EditorMediaLib.GoogleFileType* _Myend;
    }
    public unsafe struct GoogleFileTypeConstIterator
    {
        public EditorMediaLib.GoogleFileType* _Ptr;
    }
    public unsafe struct GoogleFileTypeIterator
    {
        public EditorMediaLib.GoogleFileType* _Ptr;
    }
    public struct GoogleBasicFileTypeAllocator { }
    public struct GoogleFileTypeAllocator { }
    public unsafe struct GoogleBasicFileTypeVectorValue
    {
        public EditorMediaLib.GoogleBasicFileType* _First;
        public EditorMediaLib.GoogleBasicFileType* _Mylast;
        public EditorMediaLib.GoogleBasicFileType* _Myend;
    }
    public unsafe struct GoogleFileTypeVectorValue
    {
        public EditorMediaLib.GoogleFileType* _First;
        public EditorMediaLib.GoogleFileType* _Mylast;
        public EditorMediaLib.GoogleFileType* _Myend;
    }
    public unsafe struct ios_base
    {
        public struct failure { }
    }
    /// <summary>
    /// Lacks the capacity-end pointer of MSVC's vector, so this struct is one pointer smaller than
    /// the native one.
    /// </summary>
    public unsafe struct IntVector
    {
        public int* _First;
        public int* _Mylast;
    }
    public unsafe struct HotkeyInfoVector
    {
        public EditorMediaLib.HotkeyInfo* _First;
        public EditorMediaLib.HotkeyInfo* _Mylast;
    }
    public struct CaptionInfoVector { }
    public unsafe struct locale
    {
        public _Locimp* _Ptr;
        public struct _Locimp { }
    }
    public unsafe struct mediaInfoPtr_t
    {
        public EditorMediaLib.CaptionInfo** _First;
        public EditorMediaLib.CaptionInfo** _Mylast;
    }
    public struct ol { }
    public struct om { }
    public struct DoubleVector { }
    public struct runtime_error { }
    public struct system_error { }
    public struct DoubleAllocator { }
    public unsafe struct vectorChar_t
    {
        public sbyte* _First;
        public sbyte* _Mylast;
    }
    public struct zn { }
    public struct zo { }
    public struct zp { }
    public struct zq { }
    public struct zr { }
}
