/*
 * Represents one marker in the editor UI, either on the timeline or on a media item, and hands
 * each user action to the shared MarkerManager. A MediaId of zero or below sends drag, remove,
 * rename and selection calls to the manager's timeline methods. Any other value sends them to the
 * media methods along with that id. A drag runs StartDrag, then Drag calls, then EndDrag, which
 * set and clear the dragging flags around the manager's start and end calls. The stored time is
 * shifted by the matching media's transition adjustment when it is read.
 */
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class MarkerViewModel : ParameterViewModel, IDraggableParameter
	{
		private ObjectId _markerId;
		private bool _isOnHiddenMedia;
		private long _parametricTime;
		private ICommand _removeMarkerCommand;

		public MarkerViewModel(MarkerManager markerManager, ITimelineCommandProvider timelineCommandProvider, IPixelsPerFrameProvider pixelsPerFrameProvider, IEditingStateSignaller editingStateSignaller)
			: base(pixelsPerFrameProvider, editingStateSignaller)
		{
			MarkerManager = markerManager;
			TimelineCommandProvider = timelineCommandProvider;
		}

		public MarkerManager MarkerManager { get; private set; }
		public ITimelineCommandProvider TimelineCommandProvider { get; private set; }

		public ObjectId MarkerId
		{
			get { return _markerId; }
			set 
			{ 
				_markerId = value;
				OnPropertyChanged("MarkerId");
			}
		}

		public ObjectId ParameterId { get { return MarkerId; } }
		public SnapDragContextType DragContextType { get { return SnapDragContextType.DragMarker; } }

		public bool IsOnHiddenMedia
		{
			get { return _isOnHiddenMedia; }
			set 
			{
				if (_isOnHiddenMedia == value) return;
				
				_isOnHiddenMedia = value;
				OnPropertyChanged("IsOnHiddenMedia");
			}
		}

		public long ParametricTime
		{
			get
			{
				// The getter adds the TransitionStartAdjust of the media found for MediaId, when
				// there is one, to the stored time: a stored 100 with an adjust of 10 reads as
				// 110. The setter compares and stores the unadjusted value.
				long ret = _parametricTime;

				MediaViewModelBase mediaVm = MediaVm;
				MediaViewModelBase media = mediaVm == null ? null : mediaVm.MediaProvider.MediaFromId(MediaId);
				if (media != null) ret += media.TransitionStartAdjust;

				return ret;
			}
			set
			{
				if (_parametricTime == value) return;
				_parametricTime = value;
				OnPropertyChanged("ParametricTime");
			}
		}

		public long ParametricTimeNoAdjust
		{
			get { return _parametricTime; }
		}

		/// <summary>
		/// Writes the unadjusted time and raises ParametricTime even when the value is unchanged,
		/// unlike the setter.
		/// </summary>
		public void ForceKeyframeTimeUpdate(long keyframeTime)
		{
			_parametricTime = keyframeTime;
			OnPropertyChanged("ParametricTime");
		}

		private MediaViewModelBase MediaVm
		{
			get { return MarkerManager.GetMediaFromid(MediaId); }
		}

		public void StartDrag(bool isDraggingInTray)
		{
			bool multiple = Util.IsMultipleSelectionKeyDown();

			// Without the multiple-selection key the marker is always selected; with it the
			// current state toggles, so a marker that is already selected gets deselected.
			bool selected = !multiple || !IsSelected;
			SetIsSelected(selected, multiple);

			MarkerManager.StartMarkerDragOnTimeline(MarkerId);

			IsDragging = true;
			IsDraggingInTray = isDraggingInTray;
		}

		public void Drag(long newTime)
		{
			if (MediaId <= 0)
			{
				MarkerManager.MarkerDragOnTimeline(MarkerId, newTime);
			}
			else
			{
				MarkerManager.MarkerDragOnMedia(MediaId, MarkerId, newTime);
			}
		}

		public void EndDrag()
		{
			MarkerManager.EndMarkerDragOnTimeline(MarkerId);
			IsDragging = false;
			IsDraggingInTray = false;
		}

		public void RemoveMarker()
		{
			if (MediaId <= 0)
			{
				MarkerManager.RemoveMarkerFromTimeline(MarkerId);
			}
			else
			{
				MarkerManager.RemoveMarkerFromMedia(MediaId, MarkerId);
			}
		}

		public override void RequestRename(string newText)
		{
			if (MediaId <= 0)
			{
				MarkerManager.ChangeMarkerTextOnTimeline(MarkerId, newText);
			}
			else
			{
				MarkerManager.ChangeMarkerTextOnMedia(MediaId, MarkerId, newText);
			}
		}

		public override bool CanRename()
		{
			// Renaming needs no text-change suppression and no project load. A marker on a media
			// item also needs that media to be found and editable.
			return !EditingStateSignaller.IsSuppressingParameterTextChanges 
				&& !EditingStateSignaller.IsLoadingProject 
				&& (MediaId <= 0 || (MediaVm != null && !MediaVm.IsNotEditable));
		}

		public override void StartTextEdit()
		{
			MarkerManager.StartMarkerEditOnTimeline(ToString());
		}

		public override void EndTextEdit()
		{
			MarkerManager.EndMarkerEditOnTimeline(ToString());
		}

		public void SetIsSelected(bool selected, bool multiple)
		{
			if (MediaId <= 0)
			{
				MarkerManager.SelectMarker(MarkerId, selected, multiple);
			}
			else
			{
				MarkerManager.SelectMarker(MediaId, MarkerId, selected, multiple);
			}
		}

		public ICommand RemoveMarkerCommand
		{
			get
			{
				// Built on first read and reused after that; its can-execute check repeats the
				// media part of CanRename.
				return _removeMarkerCommand ?? (_removeMarkerCommand = new RelayCommand(RemoveMarker, () => MediaId <= 0 || (MediaVm != null && !MediaVm.IsNotEditable)));
			}
		}
	}
}
