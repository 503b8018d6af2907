/*
 * Holds one keyframe of a numeric value in the editor timeline: its value, the link to the
 * following keyframe, and the user actions of dragging and removing it. The view model keeps no
 * keyframe data of its own apart from the value and the link, and every edit is passed, together
 * with the parent media id, this keyframe's id and its type, to the IKeyframeModifier from the
 * base class.
 */
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class DoubleKeyframeViewModel : KeyframeViewModel
    {
        #region Private Variables
        private double _keyframeValue;
        private DoubleKeyframeViewModel _nextKeyframe;
        private ICommand _removeDoubleKeyframeCommand;
        #endregion

        #region Constructor
        public DoubleKeyframeViewModel(KeyframeType keyframeType, IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider)
            : base(keyframeType, keyframeModifier, keyframeHost, pixelsPerFrameProvider)
        {
        }
        #endregion

        /// <summary>
        /// The value at this keyframe
        /// </summary>
        public double KeyframeValue
        {
            get
            {
                return _keyframeValue;
            }
            set
            {
                _keyframeValue = value;
                // Both notifications are raised because KeyframeValueString is computed from this
                // value and has no setter of its own to announce a change.
                OnPropertyChanged("KeyframeValue");
                OnPropertyChanged("KeyframeValueString");
            }
        }

        /// <summary>
        /// The textual representation of this item's value
        /// </summary>
        public string KeyframeValueString
        {
            get
            {
                // "P0" multiplies by 100 and rounds to a whole percent using the current culture,
                // so 0.5 shows as 50 percent and 0.756 as 76 percent.
                return KeyframeValue.ToString("P0");
            }
        }
        
        /// <summary>
        /// The keyframe that comes after this one
        /// </summary>
        public DoubleKeyframeViewModel NextKeyframe
        {
            get
            {
                return _nextKeyframe;
            }
            set
            {
                _nextKeyframe = value;
                OnPropertyChanged("NextKeyframe");
                // HasNextKeyframe is derived from this field, so it is announced here as well.
                OnPropertyChanged("HasNextKeyframe");
            }
        }

        public bool HasNextKeyframe
        {
            get
            {
                return NextKeyframe != null;
            }
        }

        public void DoubleKeyframeDrag(long newTime, double newValue, bool isPlayheadSelection)
        {
            MediaViewModelBase mediaViewModel = KeyframeHost as MediaViewModelBase;
            if (mediaViewModel != null)
            {
                // Shifts the dragged time back by the host's transition start adjustment, so 120
                // with an adjustment of 20 is sent as 100; a host that is not a MediaViewModelBase
                // gets the time unchanged.
                newTime -= mediaViewModel.TransitionStartAdjust;
            }

            KeyframeModifier.DoubleKeyframeDrag(ParentMediaId, Id, KeyframeType, newTime, newValue, isPlayheadSelection);
        }

        public void StartDoubleKeyframeRangeDrag(bool draggingAudioSelectionLine)
        {
            // Passes this keyframe itself to the modifier, while the range drag steps that follow
            // identify keyframes only by the left and right ids and a delta.
            KeyframeModifier.StartDoubleKeyframeRangeDrag(ParentMediaId, KeyframeType, this, draggingAudioSelectionLine);
        }

        public void DoubleKeyframeRangeDrag(ObjectId leftId, ObjectId rightId, double delta, bool draggingAudioSelectionLine)
        {
            KeyframeModifier.DoubleKeyframeRangeDrag(ParentMediaId, KeyframeType, leftId, rightId, delta, draggingAudioSelectionLine);
        }
        
        public void EndDoubleKeyframeRangeDrag(bool continueDrag)
        {
            KeyframeModifier.EndDoubleKeyframeRangeDrag(ParentMediaId, KeyframeType, continueDrag);
        }

        private void RemoveDoubleKeyframe()
        {
            KeyframeModifier.RemoveDoubleKeyframeFromMedia(ParentMediaId, Id, KeyframeType);
        }

        /// <summary>
        /// Command to remove this keyframe
        /// </summary>
        public ICommand RemoveDoubleKeyframeCommand
        {
            get
            {
                // Created once and cached, and its CanExecute always returns true, so removal is
                // never disabled by the command itself.
                return _removeDoubleKeyframeCommand ?? (_removeDoubleKeyframeCommand =
                    new RelayCommand(RemoveDoubleKeyframe, () => true));
            }
        }
    }
}
