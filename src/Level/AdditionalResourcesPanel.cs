/*
 * Keeps one pooled AdditionalResource entry on screen for each listed resource whose level count
 * is above zero. On every resource value event it looks the resource up in the inspector list to
 * find its icon, and it ignores resources that are not listed. When the count first rises above
 * zero, it takes an entry from the prefab cache and plays a sound. When the count drops to zero or
 * below, it returns the entry to the cache. It subscribes in Awake and unsubscribes in OnDestroy,
 * so it also reacts while the object is disabled.
 */
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using UnityEngine;

namespace Zenritix.Level {
    public class AdditionalResourcesPanel : MonoBehaviour {
        [SerializeField] private List<AdditionalResourceIcon> _additionalResources;
        [SerializeField] private GameObject _additionalResourcePrefab;
        [SerializeField] private AudioData _sound;

        private CachablePrefab _additionalResourceCachable;
        /// <summary>
        /// Maps each resource to its displayed entry. A key exists only while that entry is on
        /// screen, which stops the same resource from being shown twice.
        /// </summary>
        private Dictionary<Resource, CachablePrefab> _activeResources;

        private void Awake() {
            _additionalResourceCachable = _additionalResourcePrefab.GetComponent<CachablePrefab>();
            _activeResources = new Dictionary<Resource, CachablePrefab>();

            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnDestroy() {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent) {
            Resource resource = resourceValueEvent.Target.Resource;

            float resourceValue = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(resource);

            bool found = false;
            Sprite icon = null;

            // Linear search. The first matching entry supplies the icon, so later duplicates in
            // the list are never used.
            foreach (var res in _additionalResources) {
                if(res.Resource != resource) {
                    continue;
                }

                found = true;
                icon = res.Icon;
                break;
            }

            if(!found) {
                return;
            }

            // Example: a count going from 0 to 3 creates an entry. Going from 3 to 5 matches
            // neither branch, and the entry updates its own text. Going from 5 to 0 frees the
            // entry and removes the key.
            if(!_activeResources.ContainsKey(resource) && resourceValue > 0f) {
                GameObject instance = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_additionalResourceCachable);
                SceneSingleton<AudioManager>.Instance.PlaySound(null, _sound);
                // Passing false keeps the prefab's local layout values instead of preserving its
                // world position under the new parent.
                instance.transform.SetParent(transform, false);
                instance.GetComponent<AdditionalResource>().SetResource(icon, resource);
                _activeResources.Add(resource, instance.GetComponent<CachablePrefab>());
            } else if (_activeResources.ContainsKey(resource) && resourceValue <= 0f) {
                SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(_activeResources[resource]);
                _activeResources.Remove(resource);
            }            
        }

        [System.Serializable]
        private class AdditionalResourceIcon {
            [SerializeField] private Resource _resource;
            [SerializeField] private Sprite _icon;
            public Resource Resource { get { return _resource; } }
            public Sprite Icon { get { return _icon;  } }
        }
    }
}
