namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using ObsaDex.SelnozoStudio.EditorDataTypes;
    using ObsaDex.SelnozoStudio.EditorInterfaces;

    /// <summary>
    /// A transition between two clips, or the ghost of one being dragged onto the timeline.
    /// </summary>
    public class TransitionViewModel : MediaViewModelBase
    {
        public TransitionViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider,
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
