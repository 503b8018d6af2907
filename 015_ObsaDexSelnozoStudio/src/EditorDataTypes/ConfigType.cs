/*
 * Setting identifiers passed to ITimeline's GetBoolConfigValue and GetIntConfigValue. Numbering
 * starts at 1, so a value of 0 names no setting.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum ConfigType
    {
        DrawDoubleSidedWaveforms = 1,
        UseVirtualPanel,
        UseMediaWrapper,
        OptimizeScrolling,
        DeferredScrolling,
        VirtualBufferSize,
        DrawTrackers,
        UndoLimit
    }
}
