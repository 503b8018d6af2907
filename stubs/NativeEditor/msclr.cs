// Stands in for the native msclr declarations of the editor host: opaque structs passed by pointer.

namespace msclr.interop.details
{
    public unsafe struct gk
    {
        public char* _Ptr;
    }
    public unsafe struct gl
    {
        public sbyte* _Ptr;
    }
}

namespace msclr.interop
{
    public sealed class marshal_context : System.IDisposable { public void Dispose() { } }
}
