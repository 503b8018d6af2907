/*
 * Identifies the editor's tool tabs, with values 0 to 11. ITimeline.SwitchViewAndEdit and
 * IKeyframeModifier.EditKeyframe each take one of these values.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum TabViewTypes
    {
        TabViewClipBin,
        TabViewAssetLibrary,
        TabViewCallouts,
        TabViewZoomNPan,
        TabViewAudio,
        TabViewTransitions,
        TabViewQuizzing,
        TabViewCursorEffects,
        TabViewVisualProperties,
        TabViewVoiceNarration,
        TabViewRecordCamera,
        TabViewCaptions
    }
}
