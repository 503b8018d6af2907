namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// A clip on the timeline (video, audio, image, callout, recording): adds its keyframes,
    /// waveform, thumbnail and effect state to the common media.
    /// </summary>
    public class MediaViewModel : MediaViewModelBase
    {
        public MediaViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
                              IProjectPropertiesProvider projectPropertiesProvider,
                              IThumbnailProvider thumbnailProvider,
                              IEditingStateSignaller editingStateSignaller,
                              ITimelineCommandProvider timelineCommandProvider,
                              IHotkeyProvider hotkeyProvider,
                              IKeyframeModifier keyframeModifier,
                              MediaDragger mediaDragger,
                              MediaProvider mediaProvider,
                              TrackProvider trackProvider,
                              MarkerManager markerManager,
                              SnaplineManager snaplineManager,
                              QuizManager quizManager)
            : base(pixelsPerFrameProvider, projectPropertiesProvider, thumbnailProvider, editingStateSignaller,
                   timelineCommandProvider, hotkeyProvider, keyframeModifier, mediaDragger, mediaProvider,
                   trackProvider, markerManager, snaplineManager, quizManager)
        {
        }
    }
}
