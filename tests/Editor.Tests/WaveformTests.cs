using ObsaDex.SelnozoStudio.EditorDataTypes;
using Xunit;

namespace Editor.Tests
{
    public class WaveformTests
    {
        [Fact]
        public void ZoomingOutKeepsEveryPeakAndZoomingBackResamplesAgain()
        {
            var zoom = new FakePixelsPerFrame { PixelsPerFrame = 0.5 };
            // One sample per frame over 4 frames.
            var waveform = new WaveformData(zoom, new[] { 0.1, -0.9, 0.2, 0.3 }, 4);

            Assert.Equal(new[] { 0.9, 0.3 }, waveform.GetWaveData(1.0));

            zoom.PixelsPerFrame = 1.0;
            Assert.Equal(new[] { 0.1, 0.9, 0.2, 0.3 }, waveform.GetWaveData(1.0));

            // Stretched to twice its length, each sample covers two pixels.
            Assert.Equal(new[] { 0.1, 0.1, 0.9, 0.9, 0.2, 0.2, 0.3, 0.3 }, waveform.GetWaveData(2.0));
        }
    }
}
