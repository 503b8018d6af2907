/*
 * Contract for receiving a selected command's payload as an untyped object.
 */
namespace ObsaDex.SelnozoStudio.EditorUI
{
    public interface ICommandSelectReceiver
    {
        void CommandSelected(object data);
    }
}
