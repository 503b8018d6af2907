using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using ObsaDex.SelnozoStudio.Editor.Command;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    /// <summary>
    /// Keyframe covering a span that starts at KeyframeStartTime (KeyframeTime minus
    /// LeadInDuration) and ends at KeyframeTime.
    /// </summary>
    public class DurationKeyframeViewModel : KeyframeViewModel
    {
        #region Private Variables
        private bool _shouldFadeInDurationRectangle;
        private bool _isDurationDragging;
        private bool _isDurationDraggingLeft;
        private bool _isDurationDraggingRight;
        private double _leadInDuration;
        #endregion

        #region Constructor
        public DurationKeyframeViewModel(KeyframeType keyframeType, IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider)
            : base(keyframeType, keyframeModifier, keyframeHost, pixelsPerFrameProvider)
        {
        }
        #endregion

        /// <summary>
        /// whether the duration rectangle should be faded-in in partial opacity
        /// </summary>
        public bool ShouldFadeInDurationRectangle
        {
            get
            {
                return _shouldFadeInDurationRectangle;
            }
            set
            {
                _shouldFadeInDurationRectangle = value;
                OnPropertyChanged("ShouldFadeInDurationRectangle");
            }
        }

        /// <summary>
        /// Whether the user is dragging the duration rectangle
        /// </summary>
        public bool IsDurationDragging
        {
            get
            {
                return _isDurationDragging;
            }
            set
            {
                _isDurationDragging = value;
                OnPropertyChanged("IsDurationDragging");
            }
        }

        public bool IsLocked
        {
            get { return KeyframeModifier.IsMediaLocked(ParentMediaId); }
        }

        /// <summary>
        /// Whether the user is dragging the left edge of the duration rectangle
        /// </summary>
        public bool IsDurationDraggingLeft
        {
            get
            {
                return _isDurationDraggingLeft;
            }
            set
            {
                _isDurationDraggingLeft = value;
                OnPropertyChanged("IsDurationDraggingLeft");
            }
        }

        /// <summary>
        /// Whether the user is dragging the right edge of the duration rectangle
        /// </summary>
        public bool IsDurationDraggingRight
        {
            get
            {
                return _isDurationDraggingRight;
            }
            set
            {
                _isDurationDraggingRight = value;
                OnPropertyChanged("IsDurationDraggingRight");
            }
        }

        /// <summary>
        /// The time this keyframe ends
        /// </summary>
        public override double KeyframeTime
        {
            get
            {
                return base.KeyframeTime;
            }
            set
            {
                // VisibleStartOffset depends on KeyframeTime, so the old value is read before the
                // change. VisibleStartPixelOffset is then raised only if it moved.
                double oldVisibleStartOffset = VisibleStartOffset;
                base.KeyframeTime = value;
                OnPropertyChanged("KeyframeStartTime");
                if (oldVisibleStartOffset != VisibleStartOffset)
                {
                    OnPropertyChanged("VisibleStartPixelOffset");
                }
            }
        }

        /// <summary>
        /// Where this keyframe starts
        /// </summary>
        public double KeyframeStartTime
        {
            get
            {
                // For example, KeyframeTime 30 with LeadInDuration 10 starts at 20.
                return KeyframeTime - LeadInDuration;
            }
    }

        /// <summary>
        /// The duration in time between when this keyframe starts till its mouse down event
        /// </summary>
        public double LeadInDuration
        {
            get
            {
                return _leadInDuration;
            }
            set
            {
                if (_leadInDuration != value)
                {
                    // Same pattern as KeyframeTime: capture the visible offset before changing the
                    // lead-in.
                    double oldVisibleStartOffset = VisibleStartOffset;
                    _leadInDuration = value;
                    OnPropertyChanged("LeadInDuration");
                    OnPropertyChanged("LeadInPixelWidth");
                    OnPropertyChanged("KeyframeStartTime");
                    if (oldVisibleStartOffset != VisibleStartOffset)
                    {
                        OnPropertyChanged("VisibleStartPixelOffset");
                    }
                }
            }
        }

        /// <summary>
        /// The width of this keyframe's duration in pixels
        /// </summary>
        public double LeadInPixelWidth
        {
            get
            {
                // For example, 10 frames at 2.5 pixels per frame give 25 pixels.
                return LeadInDuration * PixelsPerFrameProvider.PixelsPerFrame;
            }
        }

        /// <summary>
        /// The offset in frames from the keyframe's start to the visible start of the keyframe
        /// </summary>
        private double VisibleStartOffset
        {
            get
            {
                // When the span crosses zero, the part before 0 is hidden. Start -10 with end 20
                // gives an offset of 10 frames. If the whole span is below zero, the offset is 0.
                if (KeyframeStartTime < 0 && KeyframeTime >= 0)
                {
                    return -KeyframeStartTime;
                }
                return 0;
            }
        }

        /// <summary>
        /// The offset in pixels from where this keyframe starts to the visible starting edge of the keyframe
        /// </summary>
        public double VisibleStartPixelOffset
        {
            get
            {
                return VisibleStartOffset * PixelsPerFrameProvider.PixelsPerFrame;
            }
        }

        /// <summary>
        /// Force this item's time to be changed (even if it hasn't change, so any UI will be updated.
        /// </summary>
        public override void ForceKeyframeTimeUpdate(double keyframeTime)
        {
            base.ForceKeyframeTimeUpdate(keyframeTime);

            // Raised unconditionally so the UI refreshes even when the time is unchanged.
            OnPropertyChanged("VisibleStartPixelOffset");
        }

        protected override void PixelsPerFrameProviderPixelsPerFrameChanged(object sender, System.EventArgs e)
        {
            // The lead-in width scales with pixels per frame, so it is refreshed when the zoom
            // changes.
            OnPropertyChanged("LeadInPixelWidth");
            base.PixelsPerFrameProviderPixelsPerFrameChanged(sender, e);
        }

        /// <summary>
        /// Starts a duration keyframe drag
        /// </summary>
        /// <param name="isRightKeyframe">True if we're dragging the right keyframe, false if we're draggin the left keyframe of the duration pair</param>
        public void StartDurationDrag(bool isRightKeyframe)
        {
            IsDurationDragging = true;
            if (isRightKeyframe)
            {
                IsDurationDraggingRight = true;
            }
            else
            {
                IsDurationDraggingLeft = true;
            }

            // The keyframe is selected before the drag is handed to the modifier, passing whether
            // the multiple-selection key is held.
            SetIsSelected(true, Util.IsMultipleSelectionKeyDown());

            KeyframeModifier.StartDurationDrag(ParentMediaId, Id, KeyframeType);
        }

        public void DurationDrag(double newTime, bool isRightKeyframe)
        {
            KeyframeModifier.DurationDrag(ParentMediaId, Id, KeyframeType, newTime, isRightKeyframe);
        }

        public void EndDurationDrag()
        {
            // The modifier finishes the drag before the drag flags are cleared.
            KeyframeModifier.EndDurationDrag(ParentMediaId, Id, KeyframeType);
            IsDurationDragging = false;
            IsDurationDraggingLeft = false;
            IsDurationDraggingRight = false;
        }

        public override bool IsInRange(long start, long end)
        {
            // Overlap test over the whole span, inclusive at both ends. For example, a span of
            // 20–30 is in range for 25–40 and for 30–50.
            return KeyframeTime >= start && KeyframeStartTime <= end;
        }
    }
}
