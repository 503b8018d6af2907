/*
 * Event payloads for track changes, each deriving from TrackEventArgs so that each one carries the
 * TrackId of the affected track. The added payload holds the full starting state: mixer, index,
 * name, height, and the hidden and locked flags. Each changed payload carries only the subset it
 * reports, so a handler must keep the other values it already has.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using System.Xml.Serialization;
    using System.Windows.Media.Media3D;


    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public class TrackEventArgs : EventArgs
    {
        public ObjectId TrackId { get; set; }
    }

    public class TrackAddedEventArgs : TrackEventArgs
    {
        public ObjectId MixerId { get; set; }
        public int TrackIndex { get; set; }
        public string TrackName { get; set; }
        public double TrackHeight { get; set; }
        public bool IsHidden { get; set; }
        public bool IsLocked { get; set; }
    }

    public class TrackChangedEventArgs : TrackEventArgs
    {
        public int TrackIndex { get; set; }
        public string TrackName { get; set; }
        public double TrackHeight { get; set; }        
    }

    public class TrackHiddenChangedEventArgs : TrackEventArgs
    {
        public bool IsHidden { get; set; }        
    }

    public class TrackLockedChangedEventArgs : TrackEventArgs
    {
        public bool IsLocked { get; set; }
    }


}
