namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    /// <summary>
    /// A media's placement on the canvas as the native side reports it with a transform change:
    /// scale, offset, rotation and shear on each axis, and opacity.
    /// </summary>
    public class MediaTransform
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double ScaleZ { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public double OffsetZ { get; set; }
        public double RotationX { get; set; }
        public double RotationY { get; set; }
        public double RotationZ { get; set; }
        public double ShearXY { get; set; }
        public double ShearXZ { get; set; }
        public double ShearYZ { get; set; }
        public double Opacity { get; set; }
    }
}
