/*
 * Spawns a WorkProgress bar the first time a WorkComponent reports STATE_UPDATED, and records
 * which components already have one. The set stops duplicate bars for the same component. A
 * COMPLETED event removes the component from the set, so a later update can create a fresh bar.
 * The bar itself, not this drawer, decides when it is freed. Every event whose component is in
 * IGNORE state is dropped before any of this runs.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI.WorkProgressDrawer
{
    public class WorkProgressDrawer : MonoBehaviour
    {
        [SerializeField]
        private GameObject _workProgressPrefab;

        private CachablePrefab _workProgressCachable;
        /// <summary>
        /// Components that have had a bar spawned and have not yet been seen COMPLETED.
        /// </summary>
        private HashSet<WorkComponent> _worksInProgress;

        private void Awake()
        {
            _workProgressCachable = _workProgressPrefab.GetComponent<CachablePrefab>();

            SceneSingleton<EventManager>.Instance.AddEventListener<WorkComponentEvent>(OnWorkComponentEvent);
            _worksInProgress = new HashSet<WorkComponent>();
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<WorkComponentEvent>(OnWorkComponentEvent);
        }

        private void OnWorkComponentEvent(WorkComponentEvent workComponentEvent)
        {
            // IGNORE events neither add nor remove. A component whose COMPLETED arrives while it
            // is in IGNORE therefore stays in the set, and no further bar is spawned for it.
            if (workComponentEvent.Target.CurrentStateType == WorkStateType.IGNORE)
            {
                return;
            }

            if (workComponentEvent.EventSubtype == WorkComponentEventType.COMPLETED &&
                _worksInProgress.Contains(workComponentEvent.Target))
            {
                _worksInProgress.Remove(workComponentEvent.Target);

                return;
            }

            // Only a STATE_UPDATED for an untracked component gets past this point; every other
            // subtype for an untracked component ends here.
            if (workComponentEvent.EventSubtype != WorkComponentEventType.STATE_UPDATED ||
                _worksInProgress.Contains(workComponentEvent.Target))
            {
                return;
            }

            var workProgressInstance =
                SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_workProgressCachable);

            workProgressInstance.transform.SetParent(transform, false);

            UIElementPosition progressPositionInformation = null;

            UIElementsPositionsComponent uiElementsPositions = workComponentEvent.Target.LevelObject.GetComponent<UIElementsPositionsComponent>();
            Transform targetTransform = workComponentEvent.Target.LevelObject.transform;

            if (uiElementsPositions != null)
            {
                progressPositionInformation = uiElementsPositions.GetUIElementPositionFor(_workProgressPrefab);
            }

            if (progressPositionInformation == null)
            {
                workProgressInstance.transform.position = targetTransform.position;
                workProgressInstance.transform.localScale = Vector3.one;
            }
            else
            {
                // This uses the same rule as the task marks: the prefab's offset is rotated by the
                // level object's rotation and then added to its position.
                workProgressInstance.transform.position = targetTransform.rotation *
                                                           progressPositionInformation.ElementPosition +
                                                           targetTransform.position;
                workProgressInstance.transform.localScale = progressPositionInformation.ElementScale;
            }

            // Show may free the bar at once when WorkTime is under one second, but the component
            // is still added to the set and stays there until COMPLETED.
            workProgressInstance.GetComponent<WorkProgress>().Show(workComponentEvent.Target);

            _worksInProgress.Add(workComponentEvent.Target);
        }
    }
}
