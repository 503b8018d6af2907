/*
 * Keeps one shared registry of audio-level keyframe drag parameters keyed by Guid, reached through
 * a singleton that is created lazily. Callers add an entry by id, remove it by id later, and can
 * flag every registered entry to keep its dragger running.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
	class AudioLevelKeyframeDragParameterManager
	{
		private static AudioLevelKeyframeDragParameterManager _instance;
		public static AudioLevelKeyframeDragParameterManager Instance
		{
			get
			{
				// The instance is created on first access, and no lock is taken.
				if (_instance == null)
					_instance = new AudioLevelKeyframeDragParameterManager();
				return _instance;
			}
		}

		#region Member variables

		private readonly Dictionary<Guid, AudioLevelKeyframeDragParameter> _dragParameterDictionary = new Dictionary<Guid, AudioLevelKeyframeDragParameter>();

	    public Dictionary<Guid, AudioLevelKeyframeDragParameter> DragParameterDictionary
	    {
	        get { return _dragParameterDictionary; }
	    }

		#endregion Memeber Variables

		#region Public Methods

		public void AddDragParameter(Guid id, AudioLevelKeyframeDragParameter param)
		{
			// Dictionary.Add throws if the id is already registered. A null param is replaced with
			// a new one whose InitialDragPoint is (0,0).
			_dragParameterDictionary.Add(id, param ?? new AudioLevelKeyframeDragParameter
			                                     	{
			                                     		InitialDragPoint = new Point()
			                                     	});
		}

		public void RemoveDragParameter(Guid id)
		{
			// Removing an id that is not registered does nothing.
			_dragParameterDictionary.Remove(id);
		}

		public void SetKeepDraggerControllerRunning()
		{
			foreach (var item in _dragParameterDictionary)
			{
				// Only entries registered at the time of the call are flagged.
				item.Value.KeepDraggerRunning = true;
			}
		}

		#endregion Public Methods
	}
}
