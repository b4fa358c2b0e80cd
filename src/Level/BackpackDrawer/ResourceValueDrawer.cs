/*
 * Listens for runner backpack events and, when the event's first resource appears in the tooltip's
 * resource list, takes a display item from the prefab cache, parents it under this object and
 * places it on the target level object. Placement comes from the target's UI element positions
 * entry for the item prefab, rotated by the object's rotation and added to its position. Without
 * such an entry, the item sits on the object's position at unit scale. The listener is added in
 * Awake and removed in OnDestroy.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.BackpackDrawer
{
    public class ResourceValueDrawer : MonoBehaviour
    {
        [SerializeField]
        private GameObject _resourceValueDrawerItemPrefab;

        private CachablePrefab _resourceValueDrawerItemCachable;

        private void Awake()
        {
            // Looked up once so every event can request cached instances; GetComponent gives null
            // if the prefab has no CachablePrefab.
            _resourceValueDrawerItemCachable = _resourceValueDrawerItemPrefab.GetComponent<CachablePrefab>();
            SceneSingleton<EventManager>.Instance.AddEventListener<RunnerBackpackEvent>(OnBackpackEvent);
        }

        private void OnDestroy()
        {
            // The null-conditional skips removal when no event manager instance remains.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<RunnerBackpackEvent>(OnBackpackEvent);
        }

        private void OnBackpackEvent(RunnerBackpackEvent runnerBackpackEvent)
        {
            if ((runnerBackpackEvent.Resources == null) || (runnerBackpackEvent.Resources.Count == 0))
            {
                return;
            }

            // Only the first resource of the event is checked and shown. An event whose first
            // resource is not in the tooltip's list draws nothing.
            bool show = false;
            foreach (var resourceChar in SceneSingleton<LevelObjectUI.LevelObjectTooltip>.Instance.ResourcesChars)
            {
                if (resourceChar.Resource != runnerBackpackEvent.Resources[0].Resource)
                {
                    continue;
                }
                show = true;
                break;
            }

            if (!show)
            {
                return;
            }

            GameObject item = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_resourceValueDrawerItemCachable, null);
            // Passing false keeps the item's local transform values instead of its world
            // placement; position and scale are then set explicitly below.
            item.transform.SetParent(transform, false);

            UIElementPosition uiPos = null;
            UIElementsPositionsComponent uiElementsPositionsComponent = runnerBackpackEvent.Target.LevelObject.GetComponent<UIElementsPositionsComponent>();
            Transform objTransform = runnerBackpackEvent.Target.LevelObject.transform;

            if (uiElementsPositionsComponent != null)
            {
                uiPos = uiElementsPositionsComponent.GetUIElementPositionFor(_resourceValueDrawerItemPrefab);
            }

            if (uiPos == null)
            {
                item.transform.position = objTransform.position;
                item.transform.localScale = Vector3.one;
            }
            else
            {
                // The stored offset is in the object's rotated frame: an offset (1,0,0) on an
                // object rotated 90° about Y and placed at (5,0,0) lands at (5,0,-1). Object scale
                // is not applied.
                item.transform.position = objTransform.rotation * uiPos.ElementPosition + objTransform.position;
                item.transform.localScale = uiPos.ElementScale;
            }

            item.GetComponent<ResourceValueDrawerItem>().Show(runnerBackpackEvent.Resources[0]);
        }
    }
}
