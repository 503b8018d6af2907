// Stands in for the native GoMediaLib declarations of the editor host: opaque structs passed by pointer.

namespace GoMediaLib
{
    public struct CursorEffectClickProperties { }
    public struct MediaTransform { }
    public struct ji { }
}
