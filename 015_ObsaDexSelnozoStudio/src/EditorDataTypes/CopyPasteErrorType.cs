/*
 * Error codes for paste and for copy or cut share one numbering: paste codes run 0 to 3 and copy
 * or cut codes run 4 to 7, each group starting with its own None value.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum CopyPasteErrorType
    {
        PasteErrorNone = 0,

        NoMediaSelected,
        NonVisualMediaSelected,
        NotEnoughRoom,

        CopyOrCutErrorNone,
        SelectionAcrossMixerForCopyOrCut,
        NotAllAnimationsOnSameMedia,
        RangeSelectionHasNoCopyableMedia

    }
}
