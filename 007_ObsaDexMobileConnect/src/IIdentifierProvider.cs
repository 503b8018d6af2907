/*
 * Contract that returns an identifier string each time it is called.
 */
namespace ObsaDex.MobileConnect
{
    public interface IIdentifierProvider
    {
        string GetId();
    }
}
