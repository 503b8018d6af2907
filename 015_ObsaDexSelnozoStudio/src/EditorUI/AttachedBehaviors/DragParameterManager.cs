/*
 * Keeps one shared, lazily created registry of DragParameter objects keyed by Guid. Callers add
 * and remove entries by id, can read the dictionary directly, and can flag every registered entry
 * to keep its dragger running.
 */
namespace ObsaDex.SelnozoStudio.EditorUI.AttachedBehaviors
{
    using System.Collections.Generic;
    using System;
    internal class DragParameterManager
    {
        private static DragParameterManager _instance;
        public static DragParameterManager Instance 
        {
            get
            {
                // The instance is created on the first read of Instance and reused afterwards.
                if (_instance == null)
                {
                    _instance = new DragParameterManager(); 
                }
                return _instance;
            }
        }

        private readonly Dictionary<Guid, DragParameter> _dragParameterDictionary = new Dictionary<Guid, DragParameter>();
        public Dictionary<Guid, DragParameter> DragParameterDictionary
        {
            get
            {
                return _dragParameterDictionary;
            }
        }

        public void AddDragParameter(Guid id, DragParameter param)
        {
            // A duplicate id makes Dictionary.Add throw. A null param is stored as a new
            // DragParameter whose InitialDragPoint is (0,0).
            _dragParameterDictionary.Add(id, param ?? new DragParameter{InitialDragPoint = new System.Windows.Point()});
        }

        public void RemoveDragParameter(Guid id)
        {
            // An unknown id is ignored.
            _dragParameterDictionary.Remove(id);
        }

        public void SetKeepDraggerControllerRunning()
        {
            // With no entries registered, nothing is changed.
            foreach (var entry in _dragParameterDictionary)
            {
                entry.Value.KeepDraggerRunning = true;
            }
        }
    }
}
