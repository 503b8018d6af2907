/// <summary>
/// Reads a native narrow string: its characters sit inline while its capacity is under 16, and
/// in its heap buffer after that.
/// </summary>
internal partial class Module1
{
    internal static unsafe string NarrowStringToManaged(std.bm* str)
    {
        sbyte* ptr = 16 <= str->_Myres ? str->_Bx._Ptr : (sbyte*)str;
        return new string(ptr, 0, str->_Mysize);
    }
}
