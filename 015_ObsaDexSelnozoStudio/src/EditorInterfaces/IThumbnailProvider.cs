/*
 * A single request to refresh the thumbnail of a given media view model.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.Editor.ViewModel;

    public interface IThumbnailProvider
    {
        void UpdateThumbnail(MediaViewModelBase media);
    
    }
}
