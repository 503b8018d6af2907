/*
 * Exposes the timeline's editing actions as get-only WPF ICommand properties, so views can bind
 * menus, buttons and key gestures to them and ask CanExecute before running one. Grouping, audio
 * unlinking, transitions, speech-to-text, smart focus, undo and redo, and bulk removals are all
 * reached this way.
 */
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface ITimelineCommandProvider
    {
        ICommand GroupSelectedItemsCommand { get; }
        ICommand UngroupSelectedItemsCommand { get; }
        ICommand UnlinkAudioCommand { get; }
        ICommand ChangeTransitionStyleCommand { get; }
        ICommand GenerateKeystrokesCommand { get; }
        ICommand AddAssetToLibraryCommand { get; }
        ICommand SpeechToTextOnTimelineCommand { get; }
        ICommand SpeechToTextOnSelectedMediaCommand { get; }
        ICommand UndoCommand { get; }
        ICommand RedoCommand { get; }
        ICommand ApplySmartFocusCommand { get; }
        ICommand ApplySmartFocusToTimelineCommand { get; }
        ICommand RemoveAllKeyframesCommand { get; }
        ICommand RemoveSelectedItemsCommand { get; }
        ICommand RemoveAllMarkersCommand { get; }
        ICommand RemoveAllQuizzesCommand { get; }
        ICommand ChangeMediaDurationCommand { get; }
    }
}
