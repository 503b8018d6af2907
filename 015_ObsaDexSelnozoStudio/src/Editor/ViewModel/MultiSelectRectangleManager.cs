/*
 * Holds the position, size and visibility of a rectangle used for selecting media, as bindable
 * properties. Each setter raises PropertyChanged only when the value actually changes. Selection
 * calls are forwarded rather than handled here: clearing goes to the timeline, and per-media
 * selection goes to the media manager.
 */
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    public class MultiSelectRectangleManager : ViewModelBase
    {
        private readonly ITimeline _timeline;
        private readonly MediaManager _mediaManager;
        private bool _isOpen;
        private double _left;
        private double _top;
        private double _width;
        private double _height;

        public MultiSelectRectangleManager(ITimeline timeline, MediaManager mediaManager)
        {
            _timeline = timeline;
            _mediaManager = mediaManager;
        }

        public void ClearMediaSelection()
        {
            _timeline.ClearMediaSelection();
        }

        /// <summary>
        /// The selected and multiple flags are handed to the media manager unchanged; this class
        /// keeps no selection state of its own.
        /// </summary>
        public void SetIsMediaSelected(ObjectId mediaId, bool selected, bool multiple)
        {
            _mediaManager.SetIsMediaSelected(mediaId, selected, multiple);
        }

        /// <summary>
        /// True as soon as either dimension is positive, e.g. width 0 and height 12 counts as
        /// drawn. A 0 by 0 rectangle, or one with only negative sizes, does not count.
        /// </summary>
        public bool HasDrawn()
        {
            return Width > 0 || Height > 0;
        }

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                // The equality guard suppresses redundant notifications; Left, Top, Width and
                // Height follow the same pattern.
                if (_isOpen == value)
                {
                    return;
                }
                _isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                // Doubles are compared exactly, so even a tiny difference in position raises a
                // notification.
                if (_left == value)
                {
                    return;
                }
                _left = value;
                OnPropertyChanged("Left");
            }
        }

        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                if (_top == value)
                {
                    return;
                }
                _top = value;
                OnPropertyChanged("Top");
            }
        }

        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (_width == value)
                {
                    return;
                }
                _width = value;
                OnPropertyChanged("Width");
            }
        }

        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (_height == value)
                {
                    return;
                }
                _height = value;
                OnPropertyChanged("Height");
            }
        }
    }
}
