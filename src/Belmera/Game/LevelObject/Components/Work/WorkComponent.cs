using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Work
{
    /// <summary>
    /// Works the accepted task of its level object for WorkTime level seconds (paused levels do not work),
    /// with STATE_UPDATED each frame and COMPLETED when the work ends, done or cancelled.
    /// </summary>
    public class WorkComponent : MonoBehaviour
    {
        /// <summary>
        /// The resources given when the object arrives in the named state.
        /// </summary>
        [Serializable]
        private class StateRewards
        {
            [SerializeField]
            private string _stateName;

            [SerializeField]
            private List<ResourceValue> _resources = new List<ResourceValue>();

            public string StateName
            {
                get { return _stateName; }
            }

            public List<ResourceValue> Resources
            {
                get { return _resources; }
            }
        }

        [SerializeField]
        private float _workTime;

        [SerializeField]
        private WorkStateType _stateType;

        [SerializeField]
        private List<StateRewards> _rewards = new List<StateRewards>();

        private bool _working;

        public LevelObject LevelObject
        {
            get { return GetComponent<LevelObject>(); }
        }

        /// <summary>
        /// The task the object has in hand, queued or worked; null when none.
        /// </summary>
        public TaskInQueue CurrentTask { get; internal set; }

        public float WorkProgress { get; private set; }

        public float WorkTime
        {
            get { return _workTime; }
        }

        public WorkStateType CurrentStateType
        {
            get { return _stateType; }
        }

        /// <summary>
        /// The rewards of the named state, or null.
        /// </summary>
        public IEnumerable<ResourceValue> GetResourcesForWorker(string stateName)
        {
            return _rewards.Find(r => r.StateName == stateName)?.Resources;
        }

        internal void StartWork()
        {
            WorkProgress = 0f;
            _working = true;
        }

        internal void StopWork()
        {
            if (_working)
            {
                _working = false;
                WorkProgress = 0f;
                Dispatch(WorkComponentEventType.COMPLETED);
            }
        }

        private void Update()
        {
            if (!_working || SceneSingleton<Level.Level>.Instance.Paused)
            {
                return;
            }
            WorkProgress = _workTime > 0f ? Mathf.Min(1f, WorkProgress + Time.deltaTime / _workTime) : 1f;
            Dispatch(WorkComponentEventType.STATE_UPDATED);
            if (WorkProgress >= 1f)
            {
                _working = false;
                Dispatch(WorkComponentEventType.COMPLETED);
                SceneSingleton<TaskManager>.Instance.Finish(CurrentTask);
            }
        }

        private void Dispatch(WorkComponentEventType eventType)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new WorkComponentEvent(eventType, this));
        }
    }
}
