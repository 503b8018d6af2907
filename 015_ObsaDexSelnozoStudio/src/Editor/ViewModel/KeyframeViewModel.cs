using System;
using System.Windows;
using System.Windows.Input;
using ObsaDex.SelnozoStudio.Editor.Command;
using ObsaDex.SelnozoStudio.EditorDataTypes;
using ObsaDex.SelnozoStudio.EditorInterfaces;
using TabViewTypes=ObsaDex.SelnozoStudio.EditorDataTypes.TabViewTypes;


namespace ObsaDex.SelnozoStudio.Editor.ViewModel
{
	/// <summary>
	/// Base view model for a timeline keyframe. It listens to the pixels-per-frame provider through
	/// a weak event, so the provider does not keep keyframes alive.
	/// </summary>
	public class KeyframeViewModel : ViewModelBase, IWeakEventListener
	{
		public readonly KeyframeType KeyframeType;
		public IPixelsPerFrameProvider PixelsPerFrameProvider
		{
			get; private set;
		}
		public IKeyframeModifier KeyframeModifier
		{
			get; protected set;
		}
		protected IKeyframeHost KeyframeHost;
		private bool _movedDuringDrag;
		private bool _keyframeWasSelected;
		public KeyframeViewModel(KeyframeType type, IKeyframeModifier keyframeModifier, IKeyframeHost keyframeHost, IPixelsPerFrameProvider pixelsPerFrameProvider)
		{
			KeyframeType = type;
			KeyframeModifier = keyframeModifier;
			KeyframeHost = keyframeHost;
			PixelsPerFrameProvider = pixelsPerFrameProvider;
			PixelsPerFrameProvider.AddWeakListener(this);
		}
		private ObjectId _id;
		public ObjectId Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
				OnPropertyChanged("Id");
			}
		}

		private double _keyframeTime;
		public virtual double KeyframeTime
		{
			get
			{
				// apply an adjustment to the keyframe if the parent is a TransitionModel
				// the adjustment is the difference between the TransitionStartTime and the Transition Part
				double temp = _keyframeTime;
				// The stored time is kept unadjusted; the transition offset is added on every
				// read. With a stored 100 and TransitionStartAdjust 20, this returns 120.
				if(KeyframeHost is MediaViewModelBase)
				{
					temp += ((MediaViewModelBase)KeyframeHost).TransitionStartAdjust;
				}
				return temp;
			}
			set
			{
				// Equal values return early, so the host is not told about a change that did not
				// happen.
				if(_keyframeTime == value) { return; }
				_keyframeTime = value;
				// The host is notified before property change listeners, so it sees the new stored
				// time first.
				KeyframeHost.OnChildKeyframeTimeChanged(Id, KeyframeType);
				OnPropertyChanged("KeyframeTime");
			}
		}

		/// <summary>
		/// The raw stored time, without the transition adjustment that KeyframeTime adds.
		/// </summary>
		public double KeyframeTimeNoAdjust
		{
			get { return _keyframeTime; }
		}

		/// <summary>
		/// Allow us to track the time in Parameter space for audio keyframes
		/// </summary>
		public double ParameterTime { get; set; }

		/// <summary>
		/// Sets the stored time without the equality check and without notifying the host. It
		/// raises only KeyframeTime.
		/// </summary>
		public virtual void ForceKeyframeTimeUpdate(double keyframeTime)
		{
			_keyframeTime = keyframeTime;
			OnPropertyChanged("KeyframeTime");
		}

		private ObjectId _parentMediaId;
		public ObjectId ParentMediaId
		{
			get
			{
				return _parentMediaId;
			}
			set
			{
				_parentMediaId = value;
				OnPropertyChanged("ParentMediaId");
			}
		}

		/// <summary>
		/// Every weak event received is treated as a pixels-per-frame change, and it is always
		/// reported as handled.
		/// </summary>
		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			PixelsPerFrameProviderPixelsPerFrameChanged(sender, e);
			return true;
		}

		protected virtual void PixelsPerFrameProviderPixelsPerFrameChanged(object sender, EventArgs e)
		{
		}
		private bool _isSelected;
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				OnPropertyChanged("IsSelected");
				OnPropertyChanged("IsSelectedVisibility");
			}
		}
		public Visibility IsSelectedVisibility
		{
			get { return IsSelected ? Visibility.Visible : Visibility.Hidden; }
		}

		private bool _isInVisibleRange;
		public bool IsInVisibleRange
		{
			get { return _isInVisibleRange; }
			set
			{
				if(_isInVisibleRange == value) { return; }
				_isInVisibleRange = value;
				OnPropertyChanged("IsInVisibleRange");
			}
		}

		private bool _isDragging;
		public bool IsDragging
		{
			get
			{
				return _isDragging;
			}
			protected set
			{
				if(_isDragging == value) { return; }
				_isDragging = value;
				OnPropertyChanged("IsDragging");
			}
		}

		private bool _valueChanged;
		public bool ValueChanged
		{
			get { return _valueChanged; }
			set
			{
				// Force _valueChanged back to false and trigger another OnPropertyChanged event if value=true
				if(value == true)
				{
					_valueChanged = true;
					OnPropertyChanged("ValueChanged");
					_valueChanged = false;
					OnPropertyChanged("ValueChanged");
				}
				else
				{
					_valueChanged = false;
					OnPropertyChanged("ValueChanged");
				}
			}
		}

		/// <summary>
		/// Used to manually trigger a value change when the value changes due to a slider being moved
		/// in which case OnPropertyChanged is not used
		/// </summary>
		public void TriggerValueChanged()
		{
			ValueChanged = true;
		}


		/// <summary>
		/// Starts a Keyframe drag/move operation
		/// </summary>
		/// <param name="selectKeyframe">True by default.  Will automatically change the selection
		/// state of the keyframe based on the multiple selection key and the current selection state of the keyframe</param>
		/// <param name="draggingAudioSelectionLine">By default false.  Set to true if you are dragging the audio selection
		/// line rather than a keyframe.  This avoids the selection state of the audio line being changed. bug:1648</param>
		public void StartDrag(bool selectKeyframe = true, bool draggingAudioSelectionLine = false)
		{
			// Drag state is reset on every start, so flags from an earlier drag do not affect
			// EndDrag.
			_movedDuringDrag = false;
			_keyframeWasSelected = false;
			bool multiKeyDown = Util.IsMultipleSelectionKeyDown();
			if(selectKeyframe)
			{
				// A keyframe that was already selected is remembered, so EndDrag can toggle it off
				// on a multi-select click without movement.
				if(IsSelected)
				{
					_keyframeWasSelected = true;
				}
				else
				{
					SetIsSelected(true, multiKeyDown);
				}
			}
			KeyframeModifier.StartKeyframeDrag(ParentMediaId, Id, KeyframeType, draggingAudioSelectionLine);
			IsDragging = true;
		}

		/// <summary>
		/// Called between StartDrag and EndDrag as the Keyframe is moved
		/// </summary>
		public void Drag(long newTime)
		{
			// Drag times come in adjusted space. The transition offset is removed so the modifier
			// receives stored-space times, the reverse of the KeyframeTime getter.
			if(KeyframeHost is MediaViewModelBase)
			{
				newTime -= ((MediaViewModelBase)KeyframeHost).TransitionStartAdjust;
			}

			if(_movedDuringDrag == false)
			{
				_movedDuringDrag = true;
			}

			KeyframeModifier.KeyframeDrag(ParentMediaId, Id, KeyframeType, newTime);
		}

		/// <summary>
		/// End a Drag.  Will change the selection state of the keyframe based on the multiple selection key pressed
		/// the current selection state and whether or not it moved
		/// </summary>
		public void EndDrag()
		{
			bool multiKeyDown = Util.IsMultipleSelectionKeyDown();
			// A drag that moved keeps the current selection. Only a click without movement changes
			// it here.
			if(multiKeyDown && _keyframeWasSelected && !_movedDuringDrag)
			{
				SetIsSelected(false, true);	// unselect it if it was previously selected and we didn't move
			}
			else if(!_movedDuringDrag && !multiKeyDown)
			{
				SetIsSelected(true, false); // select it if we didn't move and we released with no multiple select key
			}

			KeyframeModifier.EndKeyframeDrag(ParentMediaId, Id, KeyframeType);
			IsDragging = false;
		}

		public void SetIsSelected(bool selected, bool multiple)
		{
			KeyframeModifier.SetKeyframeIsSelected(ParentMediaId, Id, KeyframeType, selected, multiple);
		}

		/// <summary>
		/// Activate this keyframe.  Will cause the TimelineModifier to jump the playhead to the keyframe
		/// </summary>
		public void Activate()
		{
			KeyframeModifier.ActivateKeyframe(ParentMediaId, Id, KeyframeType);
		}

		public void SetIsDragging(bool isDragging)
		{
			IsDragging = isDragging;
		}

		/// <summary>
		/// Check to see if a KeyframeTime falls between in a range of time
		/// </summary>
		public virtual bool IsInRange(long start, long end)
		{
			// Both ends are inclusive and use the adjusted time. A keyframe at exactly 50 is in
			// range for 0 to 50.
			return KeyframeTime >= start && KeyframeTime <= end;
		}

		private ICommand _removeSelectedKeyframeCommand;
		private void RemoveSelectedKeyframes()
		{
			KeyframeModifier.RemoveKeyframeFromMedia(ParentMediaId, Id, KeyframeType);
		}
		public ICommand RemoveSelectedKeyframesCommand
		{
			get
			{
				if(_removeSelectedKeyframeCommand == null)
				{
					// The command can run only while this keyframe is selected.
					_removeSelectedKeyframeCommand = new RelayCommand(RemoveSelectedKeyframes, () => { return IsSelected; });
				}
				return _removeSelectedKeyframeCommand;
			}
		}

		private ICommand _editKeyframeCommand;
		private void EditKeyframe()
		{
			// Only Zoom and CursorEffect keyframes open an editor tab. Other types do nothing,
			// even though the command is always enabled.
			if(KeyframeType != KeyframeType.Zoom && KeyframeType != KeyframeType.CursorEffect)
			{
				return;
			}
			KeyframeModifier.EditKeyframe(KeyframeType == KeyframeType.Zoom ? TabViewTypes.TabViewZoomNPan : TabViewTypes.TabViewCursorEffects, ParentMediaId, Id);
		}

		public ICommand EditKeyframeCommand
		{
			get
			{
				if(_editKeyframeCommand == null)
				{
					_editKeyframeCommand = new RelayCommand(EditKeyframe, () => { return true; });
				}
				return _editKeyframeCommand;
			}
		}
	}
}
