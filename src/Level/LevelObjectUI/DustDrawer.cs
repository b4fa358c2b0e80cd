/*
 * Shows a dust marker over a level object while it has a task queued, driven only by
 * TaskInQueueEvent. On TaskAdded, it takes the first configured dust prefab that the object's
 * UIElementsPositionsComponent has a position for. It gets an instance of that prefab from the
 * shared PrefabsCache, places it at the stored offset and records it for that object. On
 * TaskRemoved, the recorded instance goes back to the cache and the record is dropped.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Resources;
using Belmera.Game.Road;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI
{
    public class DustDrawer : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _dustPrefabs;
        /// <summary>
        /// Maps each object to the one dust instance shown for it; an entry exists only between a
        /// TaskAdded and the matching TaskRemoved for that object.
        /// </summary>
        private Dictionary<LevelObject, CachablePrefab> _activeDusts;

        private void Awake()
        {
            _activeDusts = new Dictionary<LevelObject, CachablePrefab>();
            SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
        }

        private void OnTaskInQueueEvent(TaskInQueueEvent taskInQueueEvent)
        {
            var uiElementsComponent = taskInQueueEvent.Target.Target.GetComponent<UIElementsPositionsComponent>();
            // Objects without position data get no dust in either branch, so a removal for them is
            // ignored as well.
            if (uiElementsComponent == null) return;

            if (taskInQueueEvent.EventSubtype == TaskManagerEventType.TaskAdded)
            {
                UIElementPosition uiElementPosition = null;
                // Prefab order matters: the first prefab with a position entry on this object
                // wins, and none matching means no dust.
                foreach (var dustPrefab in _dustPrefabs)
                {
                    uiElementPosition = uiElementsComponent.GetUIElementPositionFor(dustPrefab);
                    if (uiElementPosition != null) break;
                }

                if (uiElementPosition == null) return;

                var instance = SceneSingleton<PrefabsCache>.Instance
                        .GetCachedInstanceForPrefab(uiElementPosition.ElementPrefab.GetComponent<CachablePrefab>(), null)
                        .GetComponent<CachablePrefab>();
                // The stored offset is local to the object: it is rotated by the object's
                // rotation, then added to its position. With rotation 90° about Y and offset
                // (1,0,0), the dust lands at position + (0,0,-1).
                instance.transform.position =
                    taskInQueueEvent.Target.Target.transform.rotation * uiElementPosition.ElementPosition +
                    taskInQueueEvent.Target.Target.transform.position;
                instance.transform.localScale = uiElementPosition.ElementScale;
                // Dictionary.Add throws if the object already has an entry, so a TaskRemoved for
                // an object is expected before its next TaskAdded.
                _activeDusts.Add(taskInQueueEvent.Target.Target, instance);
            }
            else if (taskInQueueEvent.EventSubtype == TaskManagerEventType.TaskRemoved)
            {
                // A removal for an object that never got dust does nothing.
                if (_activeDusts.ContainsKey(taskInQueueEvent.Target.Target))
                {
                    SceneSingleton<PrefabsCache>.Instance
                        .FreeCachedInstance(_activeDusts[taskInQueueEvent.Target.Target]);
                    _activeDusts.Remove(taskInQueueEvent.Target.Target);
                }
            }
        }
    }
}
