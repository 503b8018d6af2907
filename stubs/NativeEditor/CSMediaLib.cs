// Stands in for the native CSMediaLib declarations of the editor host: opaque structs passed by pointer.

namespace CSMediaLib
{
    public struct CSObject { }
    public struct Color { }
    public struct Point { }
    public struct RationalTime { }
    public unsafe struct TimeRange
    {
        public double Start;
        public double End;
    }
    public struct TransformMatrix { }
    public struct dll { }
}
