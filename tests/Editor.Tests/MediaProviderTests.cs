using System.Collections.Generic;
using System.Collections.ObjectModel;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using Xunit;

namespace Editor.Tests
{
    public class MediaProviderTests
    {
        // The timeline's own media list, as the providers see it.
        private class RootHost : IMediaListHost
        {
            public ObjectId MixerId { get { return 1L; } }
            public ObservableCollection<MediaViewModelBase> MediaList { get; set; }
            public ObservableCollection<TrackViewModel> Tracks { get; set; }
            public Dictionary<ObjectId, TrackProvider.TrackInfo> TrackInfoDictionary { get; set; }
            public void RaiseTrackInfoDictionaryChanged() { }
        }

        [Fact]
        public void MediaInAGroupIsPlacedFromTheGroupStartLessItsTrim()
        {
            var zoom = new FakePixelsPerFrame { PixelsPerFrame = 2 };
            var root = new RootHost();
            var media = new MediaProvider(root);
            var tracks = new TrackProvider(media, root);

            var group = new StitchedMediaViewModel(zoom, null, null, null, null, null, null, null, media, tracks, null, null, null, null, false)
            {
                MediaId = 10L, TrackId = 100L, ParentMixerId = root.MixerId
            };
            group.SetStartTimeAndDuration(0, 50);
            media.AddMedia(root.MixerId, group);
            group.MediaHostStartTrim = 20;

            var clip = new TransitionViewModel(zoom, null, null, null, null, null, null, null, media, tracks, null, null, null)
            {
                MediaId = 11L, TrackId = 200L, ParentMixerId = group.MixerId
            };
            clip.SetStartTimeAndDuration(30, 40);
            media.AddMedia(group.MixerId, clip);

            // The group starts the timeline. The clip takes the group's trim when added, so it
            // starts 10 frames into the group.
            Assert.Equal(10, clip.StartTime);
            Assert.Equal(10, media.GlobalStartTimeOfMedia(clip));
            Assert.Equal(70, media.GlobalTimeToMixerTime(50, group.MixerId));
            Assert.Same(clip, media.MediaAtFrame(200L, 45));
            Assert.Null(media.MediaAtFrame(200L, 5));

            // The group shows 50 frames, so the clip's end (frame 50 in the group) is just inside;
            // trimmed 10 more, it runs past the group's end.
            Assert.True(clip.IsMediaEndInVisibleRange(group.MixerId));
            group.MediaHostStartTrim = 10;
            Assert.False(clip.IsMediaEndInVisibleRange(group.MixerId));
            Assert.Equal(10, media.VisibleEndOffsetOfMedia(clip));

            media.RemoveMedia(group.MixerId, 200L, 11L);
            Assert.Null(media.MediaFromId(11L));
        }
    }
}
