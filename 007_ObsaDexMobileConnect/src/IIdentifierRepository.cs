/*
 * Holds identifiers: Add stores one, Verify checks one, ClearAll empties them.
 */
namespace ObsaDex.MobileConnect
{
    public interface IIdentifierRepository
    {
        void Add(string id);
        bool Verify(string id);
        void ClearAll();
    }
}
