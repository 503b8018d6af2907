using ObsaDex.SelnozoStudio.EditorDataTypes;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// A marker or quiz that its thumb drags along the timeline (QuizMover): its id and snap
    /// context, its times, and its drag and selection calls.
    /// </summary>
    public interface IDraggableParameter
    {
        ObjectId ParameterId { get; }
        SnapDragContextType DragContextType { get; }
        long GlobalTime { get; }
        long ParametricTimeNoAdjust { get; }
        bool IsInVisibleRange { get; }
        bool IsSelected { get; }
        void StartDrag(bool isDraggingInTray);
        void Drag(long newTime);
        void EndDrag();
        void SetIsSelected(bool selected, bool multiple);
    }
}
