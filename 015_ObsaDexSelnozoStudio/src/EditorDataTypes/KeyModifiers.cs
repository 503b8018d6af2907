/*
 * Option enums for smart focus, speech-to-text scope, and the Nuevo player's display mode and
 * output theme.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum SmartFocusOption
    {
        /// <summary>
        /// Here and in SpeechToTextOption, 0 is UndefinedOption, so a default value never selects a
        /// real option.
        /// </summary>
        UndefinedOption = 0,
        Merge = 1,
        RemoveAll = 2
    }

    public enum SpeechToTextOption
    {
        UndefinedOption = 0,
        EntireTimeline = 1,
        SelectedMedia = 2
    }

    public enum NuevoDisplayMode
    {
        Normal,
        Preset,
        Screencast
    }

    public enum NuevoOutputTheme
    {
        Classic,
        Black,
        Silver,
        Glossy,
        Matte,
        Transparent,
        Turquoise
    }
}
