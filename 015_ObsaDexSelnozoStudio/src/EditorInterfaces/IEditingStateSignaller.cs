/*
 * Exposes the editor's current editing modes as read-only flags. Most flags are paired with a
 * plain EventHandler that carries no value, so listeners re-read the flag after the event fires.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using System;

    public interface IEditingStateSignaller
    {
        // editing state:

        bool IsAudioEditing { get; }
        event EventHandler IsAudioEditingChanged;

        bool IsLoadingProject { get; }
        event EventHandler IsLoadingProjectChanged;

        bool IsTransitionDragging { get; }
        event EventHandler IsTransitionDraggingChanged;

        bool IsMarkerEditing { get; }
        event EventHandler IsMarkerEditingChanged;

        bool IsCaptionEditing { get; }
        event EventHandler IsCaptionEditingChanged;

        bool IsSuppressingParameterTextChanges { get; }
        event EventHandler IsSuppressingParameterTextChanged;

        /// <summary>
        /// These two flags have no change event in this interface; ITimeline declares
        /// BrandNewMediaBeingAddedChanged and MediaBeingAddedChanged events with matching names.
        /// </summary>
        bool IsBrandNewMediaBeingAdded { get; }
        bool IsMediaBeingAdded { get; }

        bool IsQuizEditing { get; }
        event EventHandler IsQuizEditingChanged;
    }
}
