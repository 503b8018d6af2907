namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    /// <summary>
    /// A media's placement on the canvas as the native side reports it with a transform change.
    /// </summary>
    public class MediaTransform
    {
    }
}
