// Stands in for the editor's native callback classes that 001 calls back into: each is an object
// whose first word points at its table of virtual functions, in declaration order.

public unsafe struct IGoogleDriveProgress
{
    public void** vtable;
}

public unsafe struct IYouTubeProgress
{
    public void** vtable;
}

public unsafe struct IInProductCallback
{
    public void** vtable;
}
