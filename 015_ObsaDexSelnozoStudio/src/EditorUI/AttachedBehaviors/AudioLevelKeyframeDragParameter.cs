/*
 * Shared state for one audio-level keyframe drag: the dragged keyframe, its start point, and two
 * flags that AudioLevelKeyframeMover reads and writes.
 */
using System.Windows;
using ObsaDex.SelnozoStudio.Editor.ViewModel;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    internal class AudioLevelKeyframeDragParameter
    {
        public AudioLevelKeyframeViewModel KeyframeBeingDragged;
        public Point InitialDragPoint;
        public bool DragStarted;
        public bool KeepDraggerRunning;
    }
}
