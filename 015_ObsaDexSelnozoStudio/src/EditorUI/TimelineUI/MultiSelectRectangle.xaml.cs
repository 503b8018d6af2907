/*
 * Drives rubber-band selection of timeline media on a WPF canvas. Setting SelectionIsOpen to true
 * starts a drag: it fixes one host element under the rectangle and its bounds, and clears the
 * current selection unless the multiple-selection key is down. Each layout pass of the rectangle
 * element then recomputes which media views lie inside the rectangle, clipped to that host, and
 * toggles them against the state they had when first covered. Media that leave the rectangle get
 * that state back. Setting SelectionIsOpen to false ends the drag, and all changes go through
 * MultiSelectRectangleManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObsaDex.SelnozoStudio.Editor.ViewModel;
using ObsaDex.SelnozoStudio.EditorUI.CustomControls;
using ObsaDex.SelnozoStudio.EditorUI.Timeline;
using ObsaDex.SelnozoStudio.ExtensionMethods;

namespace ObsaDex.SelnozoStudio.EditorUI.TimelineUI
{
    public partial class MultiSelectRectangle : Canvas
    {
        #region Data Members and Properties

        public static readonly DependencyProperty MultiSelectRectangleManagerProperty = DependencyProperty.Register("MultiSelectRectangleManager", typeof(MultiSelectRectangleManager), typeof(MultiSelectRectangle), new PropertyMetadata(null));

        public static readonly DependencyProperty TimelineMediaContainerProperty = DependencyProperty.Register("TimelineMediaContainer", typeof(FrameworkElement), typeof(MultiSelectRectangle), new PropertyMetadata(null));

        /// <summary>
        /// The only property here with a change callback; flipping it is the start and end signal
        /// for a drag.
        /// </summary>
        public static readonly DependencyProperty SelectionIsOpenProperty = DependencyProperty.Register("SelectionIsOpen", typeof(bool), typeof(MultiSelectRectangle), new PropertyMetadata(false, OnSelectionIsOpenChanged));

        /// <summary>
        /// The selection geometry is read in TimelineMediaContainer coordinates, since it is
        /// hit-tested there and intersected with host bounds measured against that container.
        /// </summary>
        public static readonly DependencyProperty SelectionTopProperty = DependencyProperty.Register("SelectionTop", typeof(double), typeof(MultiSelectRectangle), new PropertyMetadata(default(double)));
        public static readonly DependencyProperty SelectionLeftProperty = DependencyProperty.Register("SelectionLeft", typeof(double), typeof(MultiSelectRectangle), new PropertyMetadata(default(double)));
        public static readonly DependencyProperty SelectionWidthProperty = DependencyProperty.Register("SelectionWidth", typeof(double), typeof(MultiSelectRectangle), new PropertyMetadata(default(double)));
        public static readonly DependencyProperty SelectionHeightProperty = DependencyProperty.Register("SelectionHeight", typeof(double), typeof(MultiSelectRectangle), new PropertyMetadata(default(double)));

        /// <summary>
        /// Gates ChangeSelectionArea so that layout passes outside a drag change nothing.
        /// </summary>
        private bool _dragging;
        /// <summary>
        /// Media chosen by the previous recompute, or null when that pass chose none.
        /// </summary>
        private IEnumerable<MediaViewModelBase> _lastMediaWithinRectangle;
        /// <summary>
        /// Selection state each media had the first time the rectangle covered it during this drag,
        /// keyed by MediaId. It is created in StartSelection and dropped in EndSelection.
        /// </summary>
        private Dictionary<EditorDataTypes.ObjectId, bool> _originalSelectionStates;
        /// <summary>
        /// Host fixed at drag start; the whole drag is confined to it, with its bounds kept in
        /// TimelineMediaContainer coordinates.
        /// </summary>
        private FrameworkElement _clickedHost;
        private Rect _clickedHostBounds;

        public MultiSelectRectangleManager MultiSelectRectangleManager
        {
            get { return (MultiSelectRectangleManager)GetValue(MultiSelectRectangleManagerProperty); }
            set { SetValue(MultiSelectRectangleManagerProperty, value); }
        }

        public FrameworkElement TimelineMediaContainer
        {
            get { return (FrameworkElement)GetValue(TimelineMediaContainerProperty); }
            set { SetValue(TimelineMediaContainerProperty, value); }
        }

        public bool SelectionIsOpen
        {
            get { return (bool)GetValue(SelectionIsOpenProperty); }
            set { SetValue(SelectionIsOpenProperty, value); }
        }

        public double SelectionTop
        {
            get { return (double)GetValue(SelectionTopProperty); }
            set { SetValue(SelectionTopProperty, value); }
        }

        public double SelectionLeft
        {
            get { return (double)GetValue(SelectionLeftProperty); }
            set { SetValue(SelectionLeftProperty, value); }
        }

        public double SelectionWidth
        {
            get { return (double)GetValue(SelectionWidthProperty); }
            set { SetValue(SelectionWidthProperty, value); }
        }

        public double SelectionHeight
        {
            get { return (double)GetValue(SelectionHeightProperty); }
            set { SetValue(SelectionHeightProperty, value); }
        }
        #endregion

        #region Public methods
        public MultiSelectRectangle()
        {
            InitializeComponent();
            // Recomputing on every layout pass of multiSelectRect keeps the selection in step as
            // the rectangle is moved or resized.
            multiSelectRect.LayoutUpdated += MultiSelectRectLayoutUpdated;
        }
        #endregion

        private void MultiSelectRectLayoutUpdated(object sender, EventArgs e)
        {
            ChangeSelectionArea();
        }

        /// <summary>
        /// Static callback; sender is the instance whose property changed.
        /// </summary>
        private static void OnSelectionIsOpenChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool isNewValue = (bool)e.NewValue;
            if (isNewValue)
            {
                ((MultiSelectRectangle)sender).StartSelection();
            }
            else
            {
                ((MultiSelectRectangle)sender).EndSelection();
            }
        }

        private void StartSelection()
        {
            // Without both the manager and the container no drag starts, so _dragging stays false
            // and later recomputes return early.
            if(MultiSelectRectangleManager == null || TimelineMediaContainer == null)
            {
                return;
            }

            _dragging = true;
            // The host is resolved from the rectangle geometry at the moment SelectionIsOpen turns
            // true.
            _clickedHost = GetForemostMediaHostUnderCursor();
            _clickedHostBounds = _clickedHost.GetBounds(TimelineMediaContainer);
            _originalSelectionStates = new Dictionary<EditorDataTypes.ObjectId, bool>();

            // Without the modifier key a new drag replaces the selection; with it, covered media
            // toggle against what was already selected.
            if (!Editor.Util.IsMultipleSelectionKeyDown())
            {
                MultiSelectRectangleManager.ClearMediaSelection();
            }
        }

        private FrameworkElement GetForemostMediaHostUnderCursor()
        {
            FrameworkElement foremostControl = TimelineMediaContainer;
            var rect = new Rect(SelectionLeft, SelectionTop, SelectionWidth, SelectionHeight);
            // Enforcing a minimum 1 by 1 area lets a zero-size rectangle still probe a point.
            rect.Height = Math.Max(rect.Height, 1);
            rect.Width = Math.Max(rect.Width, 1);

            var groupMediaFE = TimelineMediaContainer.FindElementsInHostCoordinates<TimelineGroup>(rect);
            if (groupMediaFE.Any())
            {
                // Takes the last TimelineGroup found; with none, the container itself becomes the
                // host.
                foremostControl = groupMediaFE.Last();
            }

            return foremostControl;
        }

        private void ChangeSelectionArea()
        {
            if (MultiSelectRectangleManager == null || TimelineMediaContainer == null)
            {
                return;
            }

            if (!_dragging)
            {
                return;
            }

            var selectionRect = new Rect(SelectionLeft, SelectionTop, SelectionWidth, SelectionHeight);

            // ensure selection is entirely over one container
            selectionRect.Intersect(_clickedHostBounds);
            // Moves the rectangle into the host's local coordinates so it matches the host's own
            // hit test and the clip below.
            selectionRect = TimelineMediaContainer.TranslateBounds(selectionRect, _clickedHost);

            // but not too much or we'll start finding stuff out of bounds
            selectionRect.ClipToBounds(new Rect(0, 0, _clickedHost.ActualWidth, _clickedHost.ActualHeight));

            var elementsUnderRect = _clickedHost.FindElementsInHostCoordinates<TimelineMediaViewBase>(selectionRect, x => true, IsMediaOrCollapsedGroup)
                .ToList();

            // With nothing under the rectangle now and nothing chosen last pass, there is nothing
            // to select or restore.
            if (elementsUnderRect.Count == 0 && _lastMediaWithinRectangle == null)
            {
                return;
            }

            // Only views bound to a MediaViewModelBase can be selected.
            var mediasUnderRect = elementsUnderRect
                .FindAll(timelineMedia => timelineMedia.DataContext is MediaViewModelBase)
                .Select(timelineMedia => timelineMedia.DataContext as MediaViewModelBase);

            // Expanded groups the rectangle only partly covers are dropped, so their own entry is
            // not toggled along with the media inside them.
            var collapsedGroupVMsWithinBounds = GetGroupVMsWithinBoundsToExclude(selectionRect, elementsUnderRect);
            mediasUnderRect = mediasUnderRect.Except(collapsedGroupVMsWithinBounds);

            // Transitions are never picked up by the rectangle.
            var transitionVMsWithinBounds = GetTransitionVMsWithinBoundsToExclude(selectionRect, elementsUnderRect);
            List<MediaViewModelBase> medias = mediasUnderRect.Except(transitionVMsWithinBounds).ToList();

            // Select first, then restore media that left, because the restore step compares
            // against this pass's list.
            SelectMediaWithinBounds(medias);
            DeselectMediaPreviouslyWithinBounds(medias);

            // Storing null for an empty list lets the early return above fire on later empty
            // passes.
            _lastMediaWithinRectangle = medias.Count > 0 ? medias : null;
        }

        static bool IsMediaOrCollapsedGroup(DependencyObject obj)
        {
            // True for a view bound to a MediaViewModel, or to a GroupViewModel whose
            // IsGroupExpanded is false; any other view, including one with a null DataContext, is
            // rejected.
            if (obj is TimelineMediaViewBase && ((TimelineMediaViewBase)obj).DataContext != null)
            {
                if (((TimelineMediaViewBase)obj).DataContext is MediaViewModel)
                {
                    return true;
                }

                if (((TimelineMediaViewBase)obj).DataContext is GroupViewModel && !((GroupViewModel)((TimelineMediaViewBase)obj).DataContext).IsGroupExpanded)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For each expanded TimelineGroup under the rectangle, measures its inner
        /// TimelineGroupMediaContainer in host coordinates. The group's view model is excluded when
        /// the rectangle intersects those bounds without enclosing their width or height.
        /// </summary>
        private List<MediaViewModelBase> GetGroupVMsWithinBoundsToExclude(Rect multiSelectBounds, List<TimelineMediaViewBase> elementsUnderRect)
        {
            var GroupVMsWithInBounds = new List<MediaViewModelBase>();
            var someExpandedGroups = elementsUnderRect.OfType<TimelineGroup>().Where(x => x.DataContext != null && x.DataContext is GroupViewModel && ((GroupViewModel)x.DataContext).IsGroupExpanded);

            foreach (var expandedGroup in someExpandedGroups)
            {
                TimelineGroupMediaContainer groupMediaContainer = expandedGroup.FindChildInVisualTree<TimelineGroupMediaContainer>();
                Rect collapsedGroupBounds = groupMediaContainer.GetBounds(_clickedHost);
                if (collapsedGroupBounds.IntersectsWith(multiSelectBounds) && !collapsedGroupBounds.IsWidthOrHeightEnclosedBy(multiSelectBounds))
                {
                    GroupVMsWithInBounds.Add(expandedGroup.DataContext as GroupViewModel);
                }
            }
            return GroupVMsWithInBounds;
        }

        /// <summary>
        /// Collects every covered element whose view model has MediaType Transition, for removal
        /// from the selection set.
        /// </summary>
        private List<MediaViewModelBase> GetTransitionVMsWithinBoundsToExclude(Rect multiSelectBounds, List<TimelineMediaViewBase> elementsUnderRect)
        {
            var transitionVMsWithinBounds = new List<MediaViewModelBase>();
            MediaViewModelBase mediaBase;

            foreach (var element in elementsUnderRect)
            {
                mediaBase = element.DataContext as MediaViewModelBase;
                if(mediaBase != null && mediaBase.MediaType == EditorInterfaces.MediaTypes.Transition)
                {
                    transitionVMsWithinBounds.Add(mediaBase);
                    
                }
            }
           return transitionVMsWithinBounds;
        }

        /// <summary>
        /// Example: a clip selected before a drag with the modifier held records true and is set to
        /// false while covered. Without the modifier, ClearMediaSelection runs first, so it records
        /// false and becomes selected.
        /// </summary>
        private void SelectMediaWithinBounds(IEnumerable<MediaViewModelBase> mediasUnderRect)
        {
            foreach (var media in mediasUnderRect)
            {
                // Only the first sighting is recorded, so repeated passes keep the pre-drag state
                // rather than the toggled one.
                if (!_originalSelectionStates.ContainsKey(media.MediaId))
                {
                    _originalSelectionStates.Add(media.MediaId, media.IsSelected);
                }

                MultiSelectRectangleManager.SetIsMediaSelected(media.MediaId, !_originalSelectionStates[media.MediaId], true);
            }
        }

        private void DeselectMediaPreviouslyWithinBounds(IEnumerable<MediaViewModelBase> mediasUnderRect)
        {
            if (_lastMediaWithinRectangle != null)
            {
                foreach (var media in _lastMediaWithinRectangle)
                {
                    // Media still under the rectangle keep their toggled state; null entries are
                    // skipped.
                    if (media != null && !mediasUnderRect.Contains(media))
                    {
                        // The key is present because this media was recorded when an earlier pass
                        // of the same drag selected it.
                        MultiSelectRectangleManager.SetIsMediaSelected(media.MediaId, _originalSelectionStates[media.MediaId], true);
                    }
                }
            }
        }

        private void EndSelection()
        {
            if (MultiSelectRectangleManager == null || TimelineMediaContainer == null)
            {
                return;
            }

            // Selection is left as it stands; only the per-drag tracking is discarded, so the next
            // drag records fresh original states.
            _dragging = false;
            _lastMediaWithinRectangle = null;
            _originalSelectionStates = null;
        }
    }
}
