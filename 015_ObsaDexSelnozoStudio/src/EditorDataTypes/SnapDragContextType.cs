/*
 * Drag kinds that snapping distinguishes: moving or trimming media, trimming transitions, and
 * dragging the playhead, its start and end, markers and quizzes.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum SnapDragContextType
    {
        DragSelectedMedia,
        TrimMediaStartEdge,
        TrimMediaEndEdge,
        TrimTransition,

        DragPlayhead,
        DragPlayheadStart,
        DragPlayheadEnd,
        DragMarker,
        DragQuiz
    }
}
