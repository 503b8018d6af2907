/*
 * Edge identifiers numbered 0 to 3, from Start through EdgeExtended.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public enum EdgeType
    {
        Start,
        End,
        EdgeExtendable,
        EdgeExtended
    };
}
