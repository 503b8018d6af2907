/*
 * Zoom keyframe view model that adds WPF commands to the duration keyframe base: one removes every
 * zoom keyframe on the parent media, two pick linear or ease-in-ease-out interpolation. Each
 * command hands the change to the keyframe modifier and leaves CurrentInterpolater untouched.
 * TriggerInterpolaterChanged reads the value back from the modifier and notifies the bound
 * properties. Commands are built on first access and cached.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.Editor.Command;
using System.Windows.Input;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class ZoomObjectViewModel : DurationKeyframeViewModel
    {
        public ITimelineCommandProvider TimelineCommandProvider { get; private set; }

        public ZoomObjectViewModel(IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider, ITimelineCommandProvider timelineCommandProvider)
            : base(KeyframeType.Zoom, keyframeModifier, keyframeHost, pixelsPerFrameProvider)
        {
            TimelineCommandProvider = timelineCommandProvider;
        }

        private void RemoveAllZoomKeyframesOnMedia()
        {           
            // Clears all keyframes of this object's KeyframeType (Zoom, fixed by the constructor)
            // on the parent media, not only this keyframe.
            KeyframeModifier.RemoveAllKeyframesFromMedia(ParentMediaId, KeyframeType);
        }

        public ICommand RemoveAllZoomKeyframesOnMediaCommand
        {
            get
            {
                return _removeAllZoomKeyframesOnMediaCommand ??
                    (_removeAllZoomKeyframesOnMediaCommand = new RelayCommand(RemoveAllZoomKeyframesOnMedia, () => true));
            }
        }

        public enum Interpolater
        {
            Linear,
            EaseInEaseOut
        }

        public Interpolater CurrentInterpolater { get; set; }

        public bool isInterpolaterLinear
        {
            get { return CurrentInterpolater == Interpolater.Linear; }
        }

        public bool isInterpolaterEaseInEaseOut
        {
            get { return CurrentInterpolater == Interpolater.EaseInEaseOut; }
        }

        public static Interpolater ToInterpolater(string interpolaterStr)
        {
            // The match is exact and case-sensitive against the enum names: "EaseInEaseOut" gives
            // EaseInEaseOut, while "easeineaseout", null or any other text falls through to
            // Linear.
            if(interpolaterStr == Interpolater.Linear.ToString())
                return Interpolater.Linear;            
            
            if (interpolaterStr == Interpolater.EaseInEaseOut.ToString())
                return Interpolater.EaseInEaseOut;
            
            return Interpolater.Linear;
        }

        public void UseLinearInterpolater()
        {
            // No media or keyframe id is passed here, and bindings stay stale until
            // TriggerInterpolaterChanged runs.
            KeyframeModifier.SetInterpolater(Interpolater.Linear);
        }

        public void TriggerInterpolaterChanged()
        {
            CurrentInterpolater = KeyframeModifier.GetInterpolaterOnKeyframe(ParentMediaId, Id);

            // The names are plain strings and must match the properties exactly, including the
            // lowercase "is" prefix. The two derived bool properties have no setters, so they need
            // their own notifications.
            OnPropertyChanged("CurrentInterpolater");
            OnPropertyChanged("isInterpolaterLinear");
            OnPropertyChanged("isInterpolaterEaseInEaseOut");
        }

        public ICommand UseLinearInterpolaterCommand
        {
            get
            {
                return _useLinearInterpolaterCommand ??
                    (_useLinearInterpolaterCommand = new RelayCommand(UseLinearInterpolater, () => true));
            }
        }

        public void UseEaseInEaseOutInterpolater()
        {
            KeyframeModifier.SetInterpolater(Interpolater.EaseInEaseOut);
        }

        public ICommand UseEaseInEaseOutInterpolaterCommand
        {
            get 
            {
                return _useEaseInEaseOutInterpolaterCommand ??
                    (_useEaseInEaseOutInterpolaterCommand = new RelayCommand(UseEaseInEaseOutInterpolater, () => true));
            }
        }

    #pragma warning disable 169
    #pragma warning disable 649
        /// <summary>
        /// Each field stays null until its command getter first runs, then holds that one instance.
        /// </summary>
        private ICommand _removeAllZoomKeyframesOnMediaCommand;
        private ICommand _useLinearInterpolaterCommand;
        private ICommand _useEaseInEaseOutInterpolaterCommand;
    #pragma warning restore 169
    #pragma warning restore 649
    }
}
