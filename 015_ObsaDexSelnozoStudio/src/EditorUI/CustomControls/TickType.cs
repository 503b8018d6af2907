/*
 * Tick units and tick sizes; each enum defaults to its first member.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.CustomControls
{
    public enum TickPosition
    {
        Frame,
        Second,
        Minute
    };
    
    public enum TickType
    {
        Tiny,
        Minor,
        Major
    };
}
