namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    using System.Windows.Controls;

    public class SelectionPlayhead : Control
    {
    }
}
