// Stands in for the native SOLVOFENUtl declarations of the editor host: opaque structs passed by pointer.

namespace SOLVOFENUtl
{
    public struct _DWM_PRESENT_PARAMETERS { }
}
