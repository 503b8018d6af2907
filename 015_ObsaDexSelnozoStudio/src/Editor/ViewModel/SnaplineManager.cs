/*
 * Keeps the list of snap guide lines shown while something is dragged on the timeline, and decides
 * whether the drag stays snapped. Each query asks the timeline for candidate snap points and
 * passes them to AddSnaplinesAtTime. The first query with points records the mouse position that
 * matches the first point and draws one guide per point. Later queries only test whether the mouse
 * is still within the snap radius of that recorded position. PrepareDragContext resets the
 * per-drag state at the start of a drag, and FinishSnappedDragging clears it at the end.
 */
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using EditorDataTypes;
    using EditorInterfaces;
    using System.Windows.Media;

    public class SnaplineManager : ViewModelBase, IDisposable    
    {
        #region Constructor

        /// <summary>
        /// Runs the zoom handler once right away so the snap radius is set before any drag, then
        /// keeps it current on each later zoom change.
        /// </summary>
        public SnaplineManager(ITimeline timeline, IPixelsPerFrameProvider pixelsPerFrameProvider)
        {
            _timeline = timeline;
            _pixelsPerFrameProvider = pixelsPerFrameProvider;
            _pixelsPerFrameProvider.PixelsPerFrameChanged += PixelsPerFrameProviderPixelsPerFrameChanged;
            PixelsPerFrameProviderPixelsPerFrameChanged(this, new EventArgs());
            Snaplines = new ObservableCollection<SnaplineViewModel>();
        }
        #endregion Constructor

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        ~SnaplineManager()
        {
            Dispose(false);
        }
        /// <summary>
        /// Detaches from the zoom event so the provider no longer calls back into this instance,
        /// and drops the visual used for mouse lookups.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            _pixelsPerFrameProvider.PixelsPerFrameChanged -= PixelsPerFrameProviderPixelsPerFrameChanged;
            TimelineVisual = null;

        }
        #endregion

        #region Public Properties

        public ObservableCollection<SnaplineViewModel> Snaplines
        {
            get { return _snaplines; }
            set 
            {
                _snaplines = value;
                OnPropertyChanged("Snaplines");
            }
        }

        public bool ShouldShowSnaplines
        {
            // Computed on demand, so code that changes Snaplines raises the change for this name
            // by hand.
            get{return Snaplines.Count > 0; }
        }

        public bool IsSnappingToolTipOpen
        {
            get{return _isSnappingToolTipOpen;}
            set 
            {
                _isSnappingToolTipOpen = value; 
                OnPropertyChanged("IsSnappingToolTipOpen");
            }
        }
        #endregion Public Properties

        #region Constants
        public const long SnapRadiusPixels = 10;
        #endregion

        #region Private methods

        private void PixelsPerFrameProviderPixelsPerFrameChanged(object sender, EventArgs e)
        {
            // Converts the fixed pixel radius into whole frames at the current zoom, with a floor
            // of one frame. At 2 pixels per frame this gives 5 frames; at 20 pixels per frame the
            // quotient rounds to 0 and is raised to 1.
            _snapRadiusFrames = Math.Max(Convert.ToInt64(SnapRadiusPixels / _pixelsPerFrameProvider.PixelsPerFrame), 1);
        }

        /// <summary>
        /// Returns the first point in the order given, or null when there is nothing to snap to.
        /// While a snap is held, new points are ignored and only the radius check runs.
        /// </summary>
        private SnapContext? AddSnaplinesAtTime(IEnumerable<SnapContext> snapPoints)
        {                      
            List<SnapContext> sortedPoints = snapPoints.ToList();
            if (sortedPoints.Count == 0)
            {
                ClearSnaplines();              
                _snapMousePosition = null;
                return null;
            }

            if (_snapMousePosition != null)
            {
                return CheckIfInSnapRadius();                          
            }
            
            // Counts snaps in the current drag; the tooltip opens on the tenth snap, once, and
            // only if the timeline allowed it when the drag began.
            _snapCountThisDrag++;
            if (_snapCountThisDrag >= 10 && !IsSnappingToolTipOpen && _toolTipEnabled)
            {
                IsSnappingToolTipOpen = true;
                _timeline.SnappingToolTipWasDisplayed();
            }

            // Shifts the current mouse X by the first point's frame offset in pixels, giving the
            // screen X where the snap happens; later radius checks measure from this anchor.
            _snapMousePosition = new Point(NativeMethods.GetMousePosition(TimelineVisual).X + (sortedPoints[0].Offset * _pixelsPerFrameProvider.PixelsPerFrame), NativeMethods.GetMousePosition(TimelineVisual).Y);               
            
            foreach (SnapContext snapPoint in sortedPoints)
            {
                Snaplines.Add(new SnaplineViewModel(this,_pixelsPerFrameProvider) { GlobalTime = snapPoint.GlobalTime });
            }
            OnPropertyChanged("ShouldShowSnaplines");
            return sortedPoints.First();
        }


        /// <summary>
        /// Used to hide all guides at once, including from outside this class.
        /// </summary>
        public void ClearSnaplines()
        {
            Snaplines.Clear();
            OnPropertyChanged("ShouldShowSnaplines");
        }

        public void FinishSnappedDragging()
        {
            _snapCountThisDrag = 0;
            ClearSnaplines();
            _timeline.DragFinished();
        }

        /// <summary>
        /// Keeps the snap while the mouse stays within 10 pixels plus one rounded-up frame width of
        /// the anchor; at 2.5 pixels per frame that is under 13 pixels. The returned copy has
        /// Offset 0 because the item already sits on the point. Otherwise the guides and anchor are
        /// cleared so the next query can snap again.
        /// </summary>
        private SnapContext? CheckIfInSnapRadius()
        {
            if (_nearestSnapPoint != null)             
            {
                Point r = NativeMethods.GetMousePosition(TimelineVisual);

                //Snapping occurs when the mouse position is within the snapping radius.
                if (Math.Abs(r.X - _snapMousePosition.Value.X) < (SnapRadiusPixels + Math.Ceiling(_pixelsPerFrameProvider.PixelsPerFrame)))                               
                {
                    return new SnapContext() 
                    { 
                        Offset = 0, 
                        GlobalTime = _nearestSnapPoint.Value.GlobalTime, 
                        MediaId = _nearestSnapPoint.Value.MediaId, 
                        KeyframeId = _nearestSnapPoint.Value.KeyframeId, 
                        TrackId = _nearestSnapPoint.Value.TrackId 
                    };
                }
            }
            ClearSnaplines();
            _snapMousePosition = null;
            return null;
        }

        #endregion Private methods

        #region External Functions

        /// <summary>
        /// Stores the result so the radius check has the held point on later calls.
        /// </summary>
        public SnapContext? GetDragSnapPointsAtTime(long time)
        {
            _nearestSnapPoint = AddSnaplinesAtTime(_timeline.GetDragSnapPointsAtTime(time));
            return _nearestSnapPoint;
        }

        public SnapContext? GetDragSnapPointsOnSelectedMedia()
        {
            _nearestSnapPoint = AddSnaplinesAtTime(_timeline.GetDragSnapPointsOnSelectedMedia());
            return _nearestSnapPoint;
        }

        /// <summary>
        /// Resets the tooltip count and the anchor for a new drag, and asks the timeline for points
        /// within the snap radius in frames. If Control is the only modifier held, the initial snap
        /// is skipped.
        /// </summary>
        public void PrepareDragContext(SnapDragContext context)
        {
            _snapCountThisDrag = 0; 
            _toolTipEnabled = _timeline.ShouldShowSnappingTooltip();
            _snapMousePosition = null;
            IEnumerable<SnapContext> points = _timeline.GetInitialDragSnapPoints(context, _snapRadiusFrames);
            if (System.Windows.Input.Keyboard.Modifiers != System.Windows.Input.ModifierKeys.Control)
            {
                _nearestSnapPoint = AddSnaplinesAtTime(points);
            }
        }
        #endregion

        #region private variables
        readonly ITimeline _timeline;
        readonly IPixelsPerFrameProvider _pixelsPerFrameProvider;
        SnapContext? _nearestSnapPoint = null;
        private bool _toolTipEnabled = true;
        private Point? _snapMousePosition = null;
        private int _snapCountThisDrag = 0;
        private ObservableCollection<SnaplineViewModel> _snaplines = null;
        private bool _isSnappingToolTipOpen = false;
        private long _snapRadiusFrames = 0;
        #endregion
        #region public variables
        public Visual TimelineVisual { get; set; }
        #endregion

    }
}
