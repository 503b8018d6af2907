namespace ObsaDex.SelnozoStudio.Editor
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using ObsaDex.SelnozoStudio.Editor.ViewModel;

    public static class WaveformDataHelper
    {
        /// <summary>
        /// Peaks resampled to pixelsPerSample output values per input sample: each output value is
        /// the largest magnitude among the input samples it covers, so no peak is lost when
        /// zoomed out; zoomed in, a sample is repeated.
        /// </summary>
        public static double[] ResamplePeaks(double[] peaks, double pixelsPerSample)
        {
            if (peaks == null || peaks.Length == 0 || pixelsPerSample <= 0 || double.IsInfinity(pixelsPerSample))
            {
                return new double[0];
            }

            int count = Math.Max(1, (int)Math.Ceiling(peaks.Length * pixelsPerSample));
            var resampled = new double[count];
            for (int i = 0; i < count; i++)
            {
                int first = Math.Min(peaks.Length - 1, (int)(i / pixelsPerSample));
                int last = Math.Min(peaks.Length, Math.Max(first + 1, (int)((i + 1) / pixelsPerSample)));
                double peak = 0;
                for (int j = first; j < last; j++)
                {
                    peak = Math.Max(peak, Math.Abs(peaks[j]));
                }
                resampled[i] = peak;
            }
            return resampled;
        }

        /// <summary>
        /// The filled outline of the clip's waveform between its waveform start and end, one point
        /// per pixel: x in pixels from the start, y the peak from 0 up to 1. Null when there is no
        /// data or nothing to draw.
        /// </summary>
        public static Geometry GenerateWaveformPathForMedia(MediaViewModel media)
        {
            if (media.WaveformData == null)
            {
                return null;
            }
            double stretch = media.Stretch > 0 ? media.Stretch : 1.0;
            double[] samples = media.WaveformData.GetWaveData(stretch);
            double pixelsPerFrame = media.PixelsPerFrameProvider.PixelsPerFrame;
            if (samples == null || samples.Length == 0 || pixelsPerFrame <= 0)
            {
                return null;
            }

            // The resampled data holds one value per pixel of the stretched source; the clip starts
            // AudioMediaStartTime source frames into it, which the stretch lengthens.
            double sourceStartFrame = media.AudioMediaStartTime * stretch;
            int first = (int)Math.Max(0, (sourceStartFrame + media.WaveformStartTime) * pixelsPerFrame);
            int last = (int)Math.Min(samples.Length - 1, (sourceStartFrame + media.WaveformEndTime) * pixelsPerFrame);
            if (last <= first)
            {
                return null;
            }

            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(new Point(0, 0), true, true);
                for (int i = first; i <= last; i++)
                {
                    context.LineTo(new Point(i - first, Math.Min(1.0, samples[i])), true, false);
                }
                context.LineTo(new Point(last - first, 0), true, false);
            }

            // A full-height stroke-free line keeps the bounds 0..1 high, so the renderer's scaling
            // shows loudness rather than stretching every waveform to full height.
            var group = new GeometryGroup();
            group.Children.Add(geometry);
            group.Children.Add(new LineGeometry(new Point(0, 0), new Point(0, 1)));
            return group;
        }
    }
}
