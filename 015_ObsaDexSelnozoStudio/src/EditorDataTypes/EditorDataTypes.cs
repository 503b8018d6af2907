/*
 * Small editor enumerations for keyframe kinds, hotkey actions, double-click targets, H.264
 * profiles and mouse button events.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    /// <summary>
    /// Invalid is 0, so an unassigned or default KeyframeType reads as Invalid.
    /// </summary>
    public enum KeyframeType
    {
        Invalid,
        Zoom, // Zoom n Pan
        CursorEffect, // Cursor Effects
        AudioLevel // AudioWaveform Keyframes
    } ;

   
    public enum HotkeyType
    {
        HotkeyAddCallout,
        HotkeyAddZoom,
        HotkeyAddTransition,
        HotkeyAddCaption,
        HotkeyAddQuiz,
        HotkeyAddMarker,
        HotkeyExtendFrame,
        HotkeySplit
    }

    public enum DoubleClickContextType
    {
        /// <summary>
        /// Set to -1, so DoubleClickMedia takes 0 and the invalid marker stays outside the ordinal
        /// range 0 to 9.
        /// </summary>
        DoubleClickInvalid = -1,
        DoubleClickMedia,
        DoubleClickCallout,
        DoubleClickTransition,
        DoubleClickCaption,
        DoubleClickMarker,
        DoubleClickVisualKeyframe,
        DoubleClickCursorKeyframe,
        DoubleClickImage,
        DoubleClickQuiz,
        DoubleClickExtendFrame
    }

    public enum H264Profile
    {
        Baseline,
        Main,
        High
    }

    public enum ClickType
    {
        /// <summary>
        /// Each value is a separate bit (1, 2, 4, 8), so values can be combined with bitwise OR;
        /// for example, LBUTTONDOWN | LBUTTONUP gives 3.
        /// </summary>
        LBUTTONDOWN = 0x01,
        LBUTTONUP = 0x02,
        RBUTTONDOWN = 0x04,
        RBUTTONUP = 0x08,
    }

}
