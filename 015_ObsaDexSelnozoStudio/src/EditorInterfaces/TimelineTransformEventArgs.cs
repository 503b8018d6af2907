/*
 * Per-clip payloads for a change of transform, opacity, text or width and height, each deriving
 * from TimelineMediaEventArgs.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using System.Windows.Media.Media3D;

    /// <summary>
    /// Carries the transform both as a Matrix3D and as a MediaTransform; nothing here keeps the two
    /// in step, so a receiver cannot assume they agree unless the raiser sets both from one source.
    /// </summary>
    public class TransformChangedOnMediaEventArgs : TimelineMediaEventArgs
    {
        public Matrix3D TransformMatrix { get; set; }

		public MediaTransform Transform { get; set; }
    }

    public class OpacityChangedOnMediaEventArgs : TimelineMediaEventArgs
    {
        public double Opacity { get; set; }
    }

    public class TextChangedOnMediaEventArgs : TimelineMediaEventArgs
    {
        public string Text { get; set; }
    }

    public class DimensionsChangedOnMediaEventArgs : TimelineMediaEventArgs
    {
        public long Width { get; set; }
        public long Height { get; set; }
    }
}
