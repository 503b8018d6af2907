/*
 * Reports whether the view is scrolling horizontally and whether scrolling is deferred.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface IProjectPropertiesProvider
    {
        bool IsScrollingHorizontally { get; }
        bool DeferredScrolling { get; }
    }
}
