/*
 * One method reporting whether a connection is available; each implementation supplies the check.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.Interfaces
{
    public interface IConnectionStrategy
    {
        bool IsConnectionAvailable();
    }
}
