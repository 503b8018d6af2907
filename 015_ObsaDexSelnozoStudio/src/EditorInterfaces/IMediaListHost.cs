/*
 * Gives access to a mixer's id, its media and track collections, and a per-track info map.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.Editor.ViewModel;
    using System.Collections.ObjectModel;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using System.Collections.Generic;

    public interface IMediaListHost
    {
        ObjectId MixerId { get; }
        ObservableCollection<MediaViewModelBase> MediaList { get; }
        ObservableCollection<TrackViewModel> Tracks { get; }
        /// <summary>
        /// A Dictionary raises no change events, unlike the ObservableCollection members, so edits
        /// to this map must be announced through RaiseTrackInfoDictionaryChanged.
        /// </summary>
        Dictionary<ObjectId, TrackProvider.TrackInfo> TrackInfoDictionary { get; }
        void RaiseTrackInfoDictionaryChanged();
    }
}
