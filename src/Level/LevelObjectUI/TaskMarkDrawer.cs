/*
 * Shows a check icon over the initiator of each queued task until that task leaves the queue.
 * TaskInQueueEvent messages arrive through the scene EventManager. On ADD, a pooled icon is taken
 * from PrefabsCache, parented under this object, placed using the initiator's
 * UIElementsPositionsComponent offset if there is one, and recorded against the task. On ACCEPT,
 * REMOVE or FINISH, the recorded icon is returned to the cache and the entry is dropped. The
 * dictionary is what lets the right instance be freed later.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI
{
    public class TaskMarkDrawer : MonoBehaviour
    {
        [SerializeField]
        private GameObject _checkIcon;

        private CachablePrefab _checkIconCachable;
        /// <summary>
        /// Keyed by task, one icon per task; the entry lives from ADD until the first ACCEPT,
        /// REMOVE or FINISH for that task.
        /// </summary>
        private Dictionary<TaskInQueue, GameObject> _existingMarks;

        private void Awake()
        {
            _existingMarks = new Dictionary<TaskInQueue, GameObject>();

            _checkIconCachable = _checkIcon.GetComponent<CachablePrefab>();

            // The listener is added in Awake and removed in OnDestroy; the removal uses a
            // null-conditional, so it does nothing when no EventManager instance is left.
            SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskManagerEvent);
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TaskInQueueEvent>(OnTaskManagerEvent);
        }

        private void OnTaskManagerEvent(TaskInQueueEvent taskManagerEvent)
        {
            switch (taskManagerEvent.EventSubtype)
            {
                case TaskManagerEventType.ADD:
                    
                    var checkIconInstance = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_checkIconCachable);

                    // With worldPositionStays false the pooled instance keeps its local values;
                    // its world position and scale are overwritten just below anyway.
                    checkIconInstance.transform.SetParent(transform, false);

                    UIElementPosition checkIconPositionInformation = null;

                    var uiElementsPositions = taskManagerEvent.Target.Initiator.GetComponent<UIElementsPositionsComponent>();
                    var targetTransform = taskManagerEvent.Target.Initiator.transform;

                    if (uiElementsPositions != null)
                    {
                        // The lookup is keyed by the prefab asset _checkIcon, not by the pooled
                        // instance.
                        checkIconPositionInformation = uiElementsPositions.GetUIElementPositionFor(_checkIcon);
                    }

                    if (checkIconPositionInformation == null)
                    {
                        checkIconInstance.transform.position = targetTransform.position;
                        checkIconInstance.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        // The offset is rotated by the initiator's rotation and then added to its
                        // position. For example, offset (0,2,0) on an object at (5,0,0) turned 90°
                        // about Z lands at (3,0,0).
                        checkIconInstance.transform.position = targetTransform.rotation * checkIconPositionInformation.ElementPosition + targetTransform.position;
                        checkIconInstance.transform.localScale = checkIconPositionInformation.ElementScale;
                    }

                    // Dictionary.Add throws on a key already present, so a second ADD for the same
                    // task before it is removed raises an exception here.
                    _existingMarks.Add(taskManagerEvent.Target, checkIconInstance);
                    
                    break;
                case TaskManagerEventType.ACCEPT:
                case TaskManagerEventType.REMOVE:
                case TaskManagerEventType.FINISH:

                    // Events for tasks that have no mark are ignored, so a REMOVE or FINISH
                    // arriving after ACCEPT has already cleared the mark does nothing.
                    if (!_existingMarks.ContainsKey(taskManagerEvent.Target))
                    {
                        return;
                    }

                    SceneSingleton<PrefabsCache>.Instance?.FreeCachedInstance(_existingMarks[taskManagerEvent.Target].GetComponent<CachablePrefab>());

                    _existingMarks.Remove(taskManagerEvent.Target);

                    break;
                default:
                    // Any subtype other than the four handled above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
