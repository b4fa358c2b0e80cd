/*
 * Places a star marker over a level object whenever a queued task on it completes. The drawer
 * listens for TaskInQueueEvent from Awake until OnDestroy. On a Completed event it looks up the
 * target's UI element position entry for the star prefab and takes a cached instance of that
 * entry's prefab. It then parents the instance under the drawer, places and scales it, and starts
 * its WorkStars display.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI
{
    public class ConstructionCompleteDrawer : MonoBehaviour
    {
        [SerializeField] private GameObject _starPrefab;
        
        private void Awake()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
        }

        private void OnDestroy()
        {
            var eventManager = SceneSingleton<EventManager>.Instance;
            if (eventManager is null)
            {
                return;
            }
            eventManager.RemoveEventListener<TaskInQueueEvent>(OnTaskInQueueEvent);
        }

        private void OnTaskInQueueEvent(TaskInQueueEvent taskInQueueEvent)
        {
            if (taskInQueueEvent.EventSubtype != TaskManagerEventType.Completed)
            {
                return;
            }
            
            // Objects without a positions component, or without an entry for the star prefab, get
            // no star.
            var uiElementsPositions = taskInQueueEvent.Target.Target.GetComponent<UIElementsPositionsComponent>();
            if (uiElementsPositions == null)
            {
                return;
            }
            
            var uiElementPosition = uiElementsPositions.GetUIElementPositionFor(_starPrefab);
            if (uiElementPosition is null)
            {
                return;
            }
            var star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(uiElementPosition.ElementPrefab.GetComponent<CachablePrefab>()).GetComponent<CachablePrefab>();
            star.transform.parent = this.transform;
            
            // The stored offset is in the object's local frame: rotating it by the object's
            // rotation and adding its position gives the world point, so an offset of (0, 2, 0) on
            // an unrotated object lands two units above it.
            star.transform.position = taskInQueueEvent.Target.Target.transform.rotation * uiElementPosition.ElementPosition + taskInQueueEvent.Target.Target.transform.position;
            star.transform.localScale = uiElementPosition.ElementScale;

            star.GetComponent<WorkStars>().Show();
        }
    }
}
