using System;
using ObsaDex.SelnozoStudio.Editor;
using ObsaDex.SelnozoStudio.EditorInterfaces;


namespace ObsaDex.SelnozoStudio.EditorDataTypes
{
    /// <summary>
    /// Holds peak level audio data relative to a source of pixels per frame.  As users zoom in and out, we can re-sample the data with more or fewer points to give us a smooth waveform even at high zoom levels.
    /// </summary>
    public class WaveformData
    {
        public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }
        public long WaveDuration { get; private set; }

        private double[] _rawWaveData;
        private double[] _resampledWaveData;
        /// <summary>
        /// These starting values never skip the first resample, because the cache stays empty until
        /// ResampleWaveData runs.
        /// </summary>
        private double _resampledStretch = 1.0; // Defaults to nominal playback
        private double _resampledPixelsPerFrame = 1.0; // Defaults to one pixel per frame

        public WaveformData( IPixelsPerFrameProvider pixelsPerFrameProvider, double[] rawWaveformData, long waveformDuration )
        {
            _rawWaveData = rawWaveformData;
            WaveDuration = waveformDuration;
            PixelsPerFrameProvider = pixelsPerFrameProvider;
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WaveformData()
        {
            // Finalizer calls Dispose( false )
            Dispose( false );
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected virtual void Dispose( bool disposing )
        {
            _rawWaveData = null;
            _resampledWaveData = null;
        }
        
        public double[] GetWaveData( double stretch )
        {
            if( _rawWaveData == null )
            {
                return null;
            }
            
            // Resample the data if it hasn't been resampled, or if our parameters have changed
            if( _resampledWaveData == null || stretch != _resampledStretch
                || PixelsPerFrameProvider.PixelsPerFrame != _resampledPixelsPerFrame)
            {
                ResampleWaveData( stretch );
            }
            
            return _resampledWaveData;
        }

        /// <summary>
        /// Forces the waveform to be resampled next time it is queried.
        /// </summary>
        public void ForceResample()
        {
            _resampledWaveData = null;
        }

        private void ResampleWaveData( double stretch )
        {
            if( _rawWaveData == null )
            {
                return;
            }
            
            // The timescale is the number of samples per frame
            double timeScale = _rawWaveData.Length / (double)WaveDuration;

            // Adjust the time scale by the stretching factor
            if( stretch > 0 )
            {
                // A stretch of zero or below leaves the time scale at nominal playback, yet it is
                // still recorded as the cached stretch.
                timeScale /= stretch;
            }
            
            // Compensate for pixels per frame:
            double pixelsPerFrame = PixelsPerFrameProvider.PixelsPerFrame;

            // The number of samples per pixel
            double samplesPerPixel = timeScale / pixelsPerFrame;

            // The number of pixels per sample
            double pixelsPerSample = 1.0 / samplesPerPixel;

            // Example: 1000 raw samples over 100 frames give 10 samples per frame; a stretch of 2
            // halves that to 5, and at 0.5 pixels per frame that is 10 samples per pixel, so 0.1
            // pixels per sample.
            _resampledWaveData = WaveformDataHelper.ResamplePeaks( _rawWaveData, pixelsPerSample );
            _resampledStretch = stretch;
            // Stores the value read above rather than reading the provider again, so the cache
            // check compares against what was actually used.
            _resampledPixelsPerFrame = pixelsPerFrame;
        }
    }
}
