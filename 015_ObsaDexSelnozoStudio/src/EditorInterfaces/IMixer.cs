/*
 * Adds and removes tracks in a mixer and reports additions and removals through typed events.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public interface IMixer
    {
        event EventHandler<TrackAddedEventArgs> TrackAdded;
        
        event EventHandler<TrackEventArgs> TrackRemoved;


        /// <summary>
        /// The index gives the new track's position within the mixer named by mixerId.
        /// </summary>
        void AddTrack(ObjectId mixerId, int index);

        void RemoveTrack(ObjectId trackId);

        void RemoveEmptyTracks(ObjectId mixerId);
    }
}
