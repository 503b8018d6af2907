/*
 * Exposes the heights of the top and bottom sections as doubles.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface ISectionHeightProvider
    {
        double BottomSectionHeight { get; }
        double TopSectionHeight { get; }
    }
}
