/*
 * Callout kinds. None is 0, and the rest run from 1 (Overlay) to 11 (Hotspot).
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public enum CalloutType
    {
        None = 0,
        Overlay,
        SVG,
        Line,
        Simple,
        Blur,
        Highlighter,
        Spotlight,
        Pixelate,
        Keystroke,
        Text,
        Hotspot
    };
}
