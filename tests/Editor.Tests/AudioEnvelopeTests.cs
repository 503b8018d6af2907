/*
 * Checks that audio level keyframes added out of time order to a media view model are kept sorted
 * by time and sorted again when one is moved. It also checks that they can be found by id and that
 * each is linked to the next.
 */
using System.Linq;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using Xunit;

namespace Editor.Tests
{
    public class AudioEnvelopeTests
    {
        [Fact]
        public void AudioLevelKeyframesStayInTimeOrderAsTheyAreAddedAndMoved()
        {
            var zoom = new FakePixelsPerFrame { PixelsPerFrame = 1 };
            var media = new TransitionViewModel(zoom, null, null, null, null, null, null, null, null, null, null, null, null);
            foreach (var time in new[] { 30.0, 10.0, 20.0 })
            {
                // The id equals the start time, so the keyframe added at 10 keeps id 10 after it
                // is moved.
                media.AddAudioLevelKeyframe(new AudioLevelKeyframeViewModel(null, media, zoom, media) { Id = (long)time, KeyframeTime = time });
            }
            Assert.Equal(new[] { 10.0, 20.0, 30.0 }, media.AudioLevelKeyframeList.Select(k => k.KeyframeTime));

            // Moving the keyframe at 10 to 25 places it between 20 and 30, so it becomes the
            // second entry, as the id lookup confirms.
            media.AudioLevelKeyframeList[0].KeyframeTime = 25;
            Assert.Equal(new[] { 20.0, 25.0, 30.0 }, media.AudioLevelKeyframeList.Select(k => k.KeyframeTime));
            Assert.Same(media.KeyframeWithId(10L, ObsaDex.SelnozoStudio.EditorDataTypes.KeyframeType.AudioLevel), media.AudioLevelKeyframeList[1]);

            // The envelope runs from each keyframe to the next; the last has none.
            Assert.Same(media.AudioLevelKeyframeList[1], media.AudioLevelKeyframeList[0].NextKeyframe);
            Assert.Same(media.AudioLevelKeyframeList[2], media.AudioLevelKeyframeList[1].NextKeyframe);
            Assert.False(media.AudioLevelKeyframeList[2].HasNextKeyframe);
        }
    }
}
