// Stands in for the native ATL declarations of the editor host: opaque structs passed by pointer.

namespace ATL
{
    public struct CString { }
}
