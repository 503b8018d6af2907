using System;
using Editor = ObsaDex.SelnozoStudio.EditorInterfaces;
using EditorDataTypes = ObsaDex.SelnozoStudio.EditorDataTypes;

namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
	/// <summary>
	/// Represents event arguments about a specific timeline duration.
	/// </summary>
	public class TimelineDurationEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the timeline duration of an event.
		/// </summary>
		/// <value>
		/// The timeline duration.
		/// </value>
		public long Duration { get; set; }
	}

	/// <summary>
	/// Represents event arguments about the playstate of the timeline.
	/// </summary>
	public class TimelinePlayStateEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets whether the timeline is currently playing.
		/// </summary>
		/// <value>
		/// Whether the timeline is playing.
		/// </value>
		public bool IsPlaying { get; set; }
	}

	/// <summary>
	/// Represents event arguments about the playhead's position
	/// </summary>
	public class PlayHeadEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the playhead position.
		/// </summary>
		/// <value>
		/// The playhead position.
		/// </value>
		public long Position { get; set; }
	}

	/// <summary>
	/// Represents event arugments about the command history.
	/// </summary>
	public class CommandHistoryEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets whether the action at the current world state can be redone.
		/// </summary>
		/// <value>
		/// Whether the action at the current world state can be redone.
		/// </value>
		public bool CanRedo { get; set; }

		/// <summary>
		/// Gets or sets whether the sction at the current world state can be undone.
		/// </summary>
		/// <value>
		/// Whether the action at the current world state can be undone.
		/// </value>
		public bool CanUndo { get; set; }
	}

	/// <summary>
	/// Represents event arguments about a failed copy or paste.
	/// </summary>
	public class CopyPasteErrorEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the kind of copy or paste failure.
		/// </summary>
		public EditorDataTypes.CopyPasteErrorType ErrorType { get; set; }
	}

	/// <summary>
	/// Represents event arguments about a media object on the timeline.
	/// </summary>
	public class TimelineMediaEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the track id the media is on.
		/// </summary>
		/// <value>The track id.</value>
		public EditorDataTypes.ObjectId TrackId { get; set; }

		/// <summary>
		/// Gets or sets the id of the media.
		/// </summary>
		/// <value>The media id.</value>
		public EditorDataTypes.ObjectId MediaId { get; set; }
	}

	/// <summary>
	/// Represents event arguments about a file in the source bin object.
	/// </summary>
	public class SourceBinEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the file name of the file.
		/// </summary>
		/// <value>The name of the file.</value>
		public string FileName { get; set; }
	}

	/// <summary>
	/// Represents event arguments about a mixer. The same instance goes to every handler, so a
	/// handler that sets a property changes what later handlers see.
	/// </summary>
	public class MixerEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the id of the mixer the event concerns.
		/// </summary>
		public EditorDataTypes.ObjectId MixerId { get; set; }
	}
}
