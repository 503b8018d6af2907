/*
 * Represents a group clip on the timeline, which shows either as one collapsed row or expanded
 * into its own tracks and nested media. ToggleGroupExpanded and the timer tick ask
 * MediaManager.SetIsGroupExpanded to change the expand state instead of writing IsGroupExpanded
 * themselves. While something hovers over a collapsed group, TriggerOpenGroupTimer starts a
 * dispatcher timer. When it ticks, the group expands and the drop zone closes;
 * CancelOpenGroupTimer stops it early. Collapsed height comes from fixed panel sizes, and expanded
 * height from GetLayoutInfo, which recurses into expanded child groups.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;

#endregion

namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
public class GroupViewModel : MediaHostOnTimelineViewModel, IGroupCommandProvider
{
    /// <summary>
    /// Delay in milliseconds before a hovered collapsed group opens by itself.
    /// </summary>
    private const double GroupOpenIntervalMs = 750;

    public GroupViewModel (
        IPixelsPerFrameProvider pixelsPerFrameProvider, IProjectPropertiesProvider projectPropertiesProvider,
        IThumbnailProvider thumbnailProvider, IEditingStateSignaller editingStateSignaller,
        ITimelineCommandProvider timelineCommandProvider, IHotkeyProvider hotkeyProvider,
        IKeyframeModifier keyframeModifier, MediaDragger mediaDragger, MediaProvider mediaProvider,
        TrackProvider trackProvider, TrackModifier trackModifier, MarkerManager markerManager,
        SnaplineManager snaplineManager, QuizManager quizManager) : base (
                                                                          pixelsPerFrameProvider,
                                                                          projectPropertiesProvider, thumbnailProvider,
                                                                          editingStateSignaller, timelineCommandProvider,
                                                                          hotkeyProvider, keyframeModifier,
                                                                          mediaDragger, mediaProvider, trackProvider,
                                                                          trackModifier, markerManager, snaplineManager, quizManager)
    {
        // Each instance gets its own timer. A DispatcherTimer raises Tick on the dispatcher
        // thread, so the handler can update bound properties directly.
        _openGroupTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds (GroupOpenIntervalMs) };
        _openGroupTimer.Tick += OpenGroupTimerTick;
    }

    ~GroupViewModel ()
    {
        // The finalizer passes false, but the Tick handler is still unhooked in Dispose.
        Dispose (false);
    }

    protected override void Dispose (bool disposing)
    {
        try
        {
            // Unhooking happens inside try so that base.Dispose still runs if this step throws.
            _openGroupTimer.Tick -= OpenGroupTimerTick;
        }
        finally
        {
            base.Dispose (disposing);
        }
    }

    public long GroupNumber
    {
        get { return _groupNumber; }
        set
        {
            if (value != _groupNumber)
            {
                _groupNumber = value;
                // Raises DisplayName rather than GroupNumber, because the default name is
                // formatted from the number.
                OnPropertyChanged ("DisplayName");
            }
        }
    }

    public override string DisplayName
    {
        // A name that is not empty wins; otherwise the localized template is filled with the group
        // number, so group 3 gets that template with 3 in its placeholder.
        get { return _displayName != string.Empty ? _displayName : string.Format (WPFElementsRes.WPFResources.Manager.GetString ("IDS_Group_Name_On_Timeline"), _groupNumber); }
        set
        {
            _displayName = value;
            OnPropertyChanged ("DisplayName");
        }
    }

    public override double TotalHeight
    {
        get
        {
            // When collapsed, the height is the row height plus the keyframe and top panels. When
            // expanded, the full layout of tracks and nested media decides it.
            return IsGroupExpanded ? GetLayoutInfo (TrackInfoDictionary).TotalHeight : Height + KeyframePanelHeight + CompositeTopPanelHeight;
        }
    }

    public double HeaderHeight
    {
        get { return _headerHeight; }
        set
        {
            if (_headerHeight == value)
                return;

            _headerHeight = value;
            OnPropertyChanged ("HeaderHeight");
        }
    }

    public bool ShouldUpdateGroupThumbnail
    {
        get { return _shouldUpdateGroupThumbnail; }
        set
        {
            // Setting true raises two notifications, first with true and then with false, so
            // listeners see a one-shot pulse and the stored value always ends false.
            if (value)
            {
                _shouldUpdateGroupThumbnail = true;
                OnPropertyChanged ("ShouldUpdateGroupThumbnail");

                _shouldUpdateGroupThumbnail = false;
                OnPropertyChanged ("ShouldUpdateGroupThumbnail");
            }
            else
            {
                _shouldUpdateGroupThumbnail = false;
                OnPropertyChanged ("ShouldUpdateGroupThumbnail");
            }
        }
    }

    /// <summary>
    /// Toggle the group expanded property.
    /// </summary>
    public void ToggleGroupExpanded ()
    {
        MediaManager.SetIsGroupExpanded (MediaId, !IsGroupExpanded);
        // After the toggle the group becomes selected, and the selection is added to others when
        // Util.IsMultipleSelectionKeyDown reports the modifier held.
        SetIsSelected (true, Util.IsMultipleSelectionKeyDown ());
    }

    public ICommand ToggleGroupExpandedCommand
    {
        get
        {
            // The command is created on first access and cached; it can always execute.
            return _toggleGroupExpandedCommand ??
                   (_toggleGroupExpandedCommand = new RelayCommand (() => ToggleGroupExpanded (), () => true));
        }
    }

    private void InsertTrackAtTop ()
    {
        TrackModifier.RequestInsertTrackAtTop (MixerId);
    }

    public ICommand InsertTrackAtTopCommand
    {
        get { return _insertTrackAtTopCommand ?? (_insertTrackAtTopCommand = new RelayCommand (InsertTrackAtTop, () => true)); }
    }

    public Rect CollapsedGroupDropZoneRect
    {
        get { return _collapsedGroupDropZoneRect; }
        set
        {
            if (_collapsedGroupDropZoneRect == value)
                return;

            _collapsedGroupDropZoneRect = value;
            OnPropertyChanged ("CollapsedGroupDropZoneRect");
        }
    }

    public bool IsCollapsedGroupDropZoneOpen
    {
        get { return _isCollapsedGroupDropZoneOpen; }
        set
        {
            // There is no equality check, so every assignment raises a notification, even an
            // unchanged one.
            _isCollapsedGroupDropZoneOpen = value;
            OnPropertyChanged ("IsCollapsedGroupDropZoneOpen");
        }
    }

    private readonly DispatcherTimer _openGroupTimer;

    private void OpenGroupTimerTick (object sender, EventArgs e)
    {
        // Stopping first makes the timer fire once per trigger instead of repeating every
        // interval.
        CancelOpenGroupTimer ();
        MediaManager.SetIsGroupExpanded (MediaId, true);
        IsCollapsedGroupDropZoneOpen = false;
    }

    public void TriggerOpenGroupTimer ()
    {
        IsOpenGroupTimerRunning = true;
        _openGroupTimer.Start ();
    }

    public void CancelOpenGroupTimer ()
    {
        IsOpenGroupTimerRunning = false;
        _openGroupTimer.Stop ();
    }

    public bool IsOpenGroupTimerRunning
    {
        get { return _isOpenGroupTimerRunning; }
        set
        {
            _isOpenGroupTimerRunning = value;
            OnPropertyChanged ("IsOpenGroupTimerRunning");
        }
    }

    public struct GroupLayoutInfo
    {
        public double TotalHeight { get; set; }
        public double TrackHeightSum { get; set; }
        public double TrackRegionHeight { get; set; }
        public double TrackRegionHeightFromBottomOfContainer { get; set; }
    }

    public GroupLayoutInfo GetLayoutInfo (Dictionary<ObjectId, TrackProvider.TrackInfo> trackInfoDictionary)
    {
        var layoutInfo = new GroupLayoutInfo();
        // Starts from the sum of all track heights, e.g. tracks of 40 and 60 give 100, which is
        // the floor for the track region.
        layoutInfo.TrackHeightSum = trackInfoDictionary.Sum (x => x.Value.Height);
        var trackRegionHeight = layoutInfo.TrackHeightSum;

        foreach (MediaViewModelBase media in MediaList)
        {
            var height = 0.0;
            var group = media as GroupViewModel;
            if (group != null && group.IsGroupExpanded)
            {
                // An expanded child group is measured with its own track dictionary, not the one
                // passed in here.
                height = group.GetLayoutInfo (group.TrackInfoDictionary).TotalHeight;
            }
            else
            {
                height = media.TotalHeight;
            }
            // Each media's height is lifted by its track's offset from the bottom; e.g. a media of
            // height 80 on a track offset 60 reaches 140, which beats 100. The dictionary must
            // hold every media's TrackId, or the indexer throws KeyNotFoundException.
            height += trackInfoDictionary[media.TrackId].OffsetFromBottom;
            trackRegionHeight = Math.Max (height, trackRegionHeight);
        }
        layoutInfo.TrackRegionHeight = trackRegionHeight;
        // The height from the bottom of the container counts the keyframe panel but leaves out the
        // header and top panel, which TotalHeight adds next.
        layoutInfo.TrackRegionHeightFromBottomOfContainer = trackRegionHeight + CompositeKeyframePanelHeight;
        layoutInfo.TotalHeight = trackRegionHeight + CompositeKeyframePanelHeight + HeaderHeight + CompositeTopPanelHeight;

        return layoutInfo;
    }

    public bool IsGroupExpanded
    {
        get { return _isGroupExpanded; }

        set
        {
            // Returning early on an equal value avoids raising a notification that changes
            // nothing.
            if (_isGroupExpanded == value)
                return;

            _isGroupExpanded = value;
            OnPropertyChanged ("IsGroupExpanded");
        }
    }

    #region Private Data

    private long _groupNumber;
    private string _displayName;
    private bool _isGroupExpanded;
    private double _headerHeight;
    private bool _shouldUpdateGroupThumbnail;
    private ICommand _toggleGroupExpandedCommand;
    private ICommand _insertTrackAtTopCommand;
    private Rect _collapsedGroupDropZoneRect;
    private bool _isCollapsedGroupDropZoneOpen;
    private bool _isOpenGroupTimerRunning;

    #endregion
}
}
