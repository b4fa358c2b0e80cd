/*
 * Keeps a list of level objects overlapping this object's trigger and reports when the waypoint
 * turns blocked or free. An entering collider counts if its parent chain holds a level object on a
 * GameObject other than this one; the first addition dispatches Blocked, and removing the last
 * dispatches Unblocked. Each change is sent twice through the scene's event manager, once as a
 * work waypoint event and once as a waypoint event.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Common.Waypoints;
using Belmera.Game.Road;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Work.Waypoint
{
    /// <summary>
    /// Where a level object is worked from; blocked while another level object stands in its trigger.
    /// </summary>
    public class WorkWaypointComponent : MonoBehaviour
    {
        [SerializeField]
        private List<Road.Waypoint> _waypoints = new List<Road.Waypoint>();

        /// <summary>
        /// A list, not a set: a level object with two colliders inside is added twice and frees the
        /// waypoint only after both colliders exit.
        /// </summary>
        private readonly List<LevelObject> _blockers = new List<LevelObject>();

        public IEnumerable<IWaypoint> Waypoints
        {
            get { return _waypoints; }
        }

        public bool Blocked
        {
            get { return _blockers.Count > 0; }
        }

        private void OnTriggerEnter(Collider other)
        {
            LevelObject levelObject = other.GetComponentInParent<LevelObject>();
            if (levelObject != null && levelObject.gameObject != gameObject)
            {
                _blockers.Add(levelObject);
                if (_blockers.Count == 1)
                {
                    Dispatch(WaypointsComponentEventType.Blocked);
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            LevelObject levelObject = other.GetComponentInParent<LevelObject>();
            if (levelObject != null && _blockers.Remove(levelObject) && _blockers.Count == 0)
            {
                Dispatch(WaypointsComponentEventType.Unblocked);
            }
        }

        private void Dispatch(WaypointsComponentEventType eventType)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new WorkWaypointComponentEvent(eventType, this));
            SceneSingleton<EventManager>.Instance.DispatchEvent(new WaypointEvent(eventType, this));
        }
    }
}
