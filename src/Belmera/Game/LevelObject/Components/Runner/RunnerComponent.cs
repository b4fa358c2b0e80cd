using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Runner
{
    /// <summary>
    /// The level object of a worker: it carries the rewards of the tasks its worker did, and is in its busy
    /// state while the level holds none of its worker.
    /// </summary>
    public class RunnerComponent : MonoBehaviour
    {
        [SerializeField]
        private WorkerResource _worker;

        [SerializeField]
        private string _busyState;

        private string _stateBeforeBusy;

        public LevelObject LevelObject
        {
            get { return GetComponent<LevelObject>(); }
        }

        public WorkerResource Worker
        {
            get { return _worker; }
        }

        /// <summary>
        /// Brings the resources to the level, showing them in a RunnerBackpackEvent.
        /// </summary>
        internal void Carry(List<ResourceValue> resources)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new RunnerBackpackEvent(this, resources));
            foreach (ResourceValue resourceValue in resources)
            {
                SceneSingleton<Level.Level>.Instance.AddResource(resourceValue.Resource, resourceValue.Count);
            }
        }

        private void OnEnable()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnDisable()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent)
        {
            if (resourceValueEvent.Target.Resource != _worker)
            {
                return;
            }
            bool busy = resourceValueEvent.Target.Count <= 0f;
            if (busy && _stateBeforeBusy == null)
            {
                _stateBeforeBusy = LevelObject.CurrentStateName;
                LevelObject.SetState(_busyState);
            }
            else if (!busy && _stateBeforeBusy != null)
            {
                LevelObject.SetState(_stateBeforeBusy);
                _stateBeforeBusy = null;
            }
        }
    }
}
