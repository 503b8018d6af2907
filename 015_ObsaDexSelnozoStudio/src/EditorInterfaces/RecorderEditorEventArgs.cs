/*
 * Holds three state payloads: seven independent editor-state flags, a flag to suppress parameter
 * text change handling, and a single flag for media being added.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;

	/// <summary>
	/// Each flag is its own bool and all seven arrive together, so from this object alone a
	/// receiver cannot tell which one changed.
	/// </summary>
	public class EditingStateChangedEventArgs : EventArgs
	{
		public bool AudioEditingState { get; set; }
		public bool MarkerEditingState { get; set; }
		public bool CaptionEditingState { get; set; }
		public bool ProjectLoadingState { get; set; }
		public bool TransitionDraggingState { get; set; }
        public bool TimelineEnabledState { get; set; }
        public bool QuizEditingState { get; set; }
	}

    public class SuppressParameterTextChangedEventArgs : EventArgs
    {
        public bool Suppress { get; set; }
    }

    public class MediaBeingAddedChangedEventArgs : EventArgs
    {
        public bool State { get; set; }
    }
}
