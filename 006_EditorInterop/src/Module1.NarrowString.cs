/// <summary>
/// Reads a native narrow string from its first character, inline or on the heap as
/// NarrowStringBegin finds it.
/// </summary>
internal partial class Module1
{
    internal static unsafe string NarrowStringToManaged(std.NarrowString* str)
    {
        std.NarrowStringIterator begin;
        return new string(NarrowStringBegin(str, &begin)->_Ptr, 0, str->_Mysize);
    }
}
