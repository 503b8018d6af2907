/*
 * Choices for showing a marker as text only, text with a thumbnail, or a thumbnail only.
 */
namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    public enum MarkerDisplay
    {
        TextOnly,
        TextWithThumbnail,
        ThumbnailOnly
    }
}
