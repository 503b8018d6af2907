namespace CrtImplementationDetails
{
    /// <summary>
    /// Names this module, so its handle can be taken from a type that lives in it.
    /// </summary>
    internal class ThisModule
    {
    }
}
