/*
 * Read-only playhead and selection positions as long values, plus whether each end of the
 * selection is attached to the playhead.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    public interface IPlayheadInfoProvider
    {
        long CurrentFrame { get; }
        long SelectionStartFrame { get; }
        long SelectionEndFrame { get; }
        long SelectionDuration { get; }

        bool IsPlayheadSelection { get; }

        bool SelectionStartAttachedToPlayhead { get; }
        bool SelectionEndAttachedToPlayhead { get; }

    }
}
