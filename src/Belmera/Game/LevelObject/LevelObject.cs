using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// An object of the level: its states (the first one is where it starts), its tags, and its mouse and
    /// trigger messages turned into events.
    /// </summary>
    public class LevelObject : MonoBehaviour
    {
        [SerializeField]
        private List<LevelObjectState> _states = new List<LevelObjectState>();

        [SerializeField]
        private TagCollection _tagCollection = new TagCollection();

        private int _stateIndex;

        public LevelObjectState CurrentState
        {
            get { return _stateIndex < _states.Count ? _states[_stateIndex] : null; }
        }

        public string CurrentStateName
        {
            get { return CurrentState?.Name; }
        }

        public TagCollection TagCollection
        {
            get { return _tagCollection; }
        }

        /// <summary>
        /// The state that the given state's first (default) task leads to; null: the current state's.
        /// Null when that state is unknown or has no task.
        /// </summary>
        public string GetStateNameAfterTask(string stateName)
        {
            LevelObjectState state = stateName == null ? CurrentState : _states.Find(s => s.Name == stateName);
            return state == null || state.Tasks.Count == 0 ? null : state.GetStateNameAfter(state.Tasks[0]);
        }

        /// <summary>
        /// Moves to the named state; an unknown name leaves the state as it is.
        /// </summary>
        internal void SetState(string stateName)
        {
            int index = _states.FindIndex(s => s.Name == stateName);
            if (index >= 0)
            {
                _stateIndex = index;
            }
        }

        private void OnEnable()
        {
            Level.Level.AddLevelObject(this);
        }

        private void OnDisable()
        {
            Level.Level.RemoveLevelObject(this);
        }

        private void OnMouseEnter()
        {
            DispatchMouseEvent(LevelMouseEventType.MouseOver);
        }

        private void OnMouseExit()
        {
            DispatchMouseEvent(LevelMouseEventType.MouseOut);
        }

        private void OnMouseDown()
        {
            DispatchMouseEvent(LevelMouseEventType.MouseLeftButton);
        }

        private void OnTriggerEnter(Collider other)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelObjectEvent(LevelObjectEventType.TriggerEnter, this));
        }

        private void DispatchMouseEvent(LevelMouseEventType levelMouseEventType)
        {
            Level.Level.Instance.DispatchMouseEvent(levelMouseEventType, this);
        }
    }
}
