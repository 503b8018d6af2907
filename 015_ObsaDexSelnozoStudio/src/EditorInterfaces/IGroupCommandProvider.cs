/*
 * Supplies an ICommand that toggles a group's expanded state.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System.Windows.Input;

    public interface IGroupCommandProvider
    {
        ICommand ToggleGroupExpandedCommand { get; }
    }
}
