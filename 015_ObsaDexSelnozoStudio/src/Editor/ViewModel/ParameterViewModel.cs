/*
 * Holds the bindable state shared by parameters shown on the timeline or on a media item: owning
 * media id, time, text, thumbnail, selection, visibility and drag flags. Each setter raises a
 * property change notification. Most skip it when the value is unchanged, while MediaId, Thumbnail
 * and IsDragging always raise. The rename and text-edit members do nothing and allow renaming, and
 * derived view models override them.
 */
using System.Windows.Media;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	public class ParameterViewModel : RenamableViewModel
	{
		private ObjectId _mediaId;
		private bool _isBlocked;
		/// <summary>
		/// Starts true, so a parameter counts as visible until it is told otherwise.
		/// </summary>
		private bool _isInVisibleRange = true;
		private ImageSource _thumbnail;
		private long _globalTime;
		private string _text;
		private bool _isSelected;
		private bool _isDraggingInTray;
		private bool _isDragging;

		public ParameterViewModel(IPixelsPerFrameProvider pixelsPerFrameProvider, IEditingStateSignaller editingStateSignaller)
		{
			PixelsPerFrameProvider = pixelsPerFrameProvider;
			EditingStateSignaller = editingStateSignaller;
		}

		public IPixelsPerFrameProvider PixelsPerFrameProvider { get; private set; }
		public IEditingStateSignaller EditingStateSignaller { get; private set; }

		public ObjectId MediaId
		{
			get { return _mediaId; }
			set
			{ 
				_mediaId = value;
				OnPropertyChanged("MediaId");
				// IsTimelineParameter is computed from MediaId, so bindings to it are refreshed
				// here as well.
				OnPropertyChanged("IsTimelineParameter");
			}
		}

		public bool IsBlocked
		{
			get { return _isBlocked; }
			set
			{
				if (_isBlocked == value) return;
				_isBlocked = value;
				OnPropertyChanged("IsBlocked");
			}
		}

		public bool IsTimelineParameter
		{
			// Zero or below means the parameter sits on the timeline rather than on a media item.
			get { return MediaId <= 0; }
		}

		public bool IsInVisibleRange
		{
			get { return _isInVisibleRange; }

			set
			{
				if (_isInVisibleRange == value) return;
				_isInVisibleRange = value;
				OnPropertyChanged("IsInVisibleRange");
			}
		}

		public ImageSource Thumbnail
		{
			get { return _thumbnail; }
			set
			{
				_thumbnail = value;
				OnPropertyChanged("Thumbnail");
			}
		}

		public long GlobalTime
		{
			get { return _globalTime; }
			set
			{
				if (_globalTime == value) return;
				_globalTime = value;
				OnPropertyChanged("GlobalTime");
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				if (_text == value) return;
				_text = value;
				OnPropertyChanged("Text");
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value) return;
				_isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsDraggingInTray
		{
			get { return _isDraggingInTray; }
			set 
			{
				if (_isDraggingInTray == value) return;
				_isDraggingInTray = value;
				OnPropertyChanged("IsDraggingInTray");
			}
		}

		public bool IsDragging
		{
			get { return _isDragging; } 
			set 
			{
				_isDragging = value;
				OnPropertyChanged("IsDragging");
			}
		}

		public override void RequestRename(string newText)
		{

		}

		public override bool CanRename()
		{
			return true;
		}

		public override void StartTextEdit()
		{
			
		}

		public override void EndTextEdit()
		{
			
		}
	}
}
