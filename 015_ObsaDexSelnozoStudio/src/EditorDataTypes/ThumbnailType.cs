/*
 * Thumbnail source: the media's first frame (0) or a file (1).
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum ThumbnailType
    {
        FirstFrame = 0,
        File = 1,
    }
}
