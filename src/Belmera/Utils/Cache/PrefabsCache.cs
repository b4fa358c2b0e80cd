using System.Collections.Generic;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Utils.Cache
{
    /// <summary>
    /// Pools instances of CachablePrefab prefabs for its scene. Freed instances wait inactive under the
    /// cache; their transforms are kept as they were, never reset.
    /// </summary>
    public class PrefabsCache : SceneSingleton<PrefabsCache>
    {
        private readonly Dictionary<CachablePrefab, List<CachablePrefab>> _freeInstances = new Dictionary<CachablePrefab, List<CachablePrefab>>();

        /// <summary>
        /// A freed instance of the prefab, or a new one, active under the parent.
        /// </summary>
        public GameObject GetCachedInstanceForPrefab(CachablePrefab prefab, Transform parent = null)
        {
            List<CachablePrefab> freeInstances = GetFreeInstances(prefab);
            CachablePrefab instance;
            if (freeInstances.Count > 0)
            {
                instance = freeInstances[freeInstances.Count - 1];
                freeInstances.RemoveAt(freeInstances.Count - 1);
                instance.transform.SetParent(parent, false);
            }
            else
            {
                instance = Instantiate(prefab, parent);
                instance.Prefab = prefab;
            }
            instance.gameObject.SetActive(true);
            return instance.gameObject;
        }

        /// <summary>
        /// Deactivates the instance and keeps it under the cache for its prefab's next use.
        /// </summary>
        public void FreeCachedInstance(CachablePrefab instance)
        {
            instance.gameObject.SetActive(false);
            instance.transform.SetParent(transform, false);
            List<CachablePrefab> freeInstances = GetFreeInstances(instance.Prefab);
            if (!freeInstances.Contains(instance))
            {
                freeInstances.Add(instance);
            }
        }

        private List<CachablePrefab> GetFreeInstances(CachablePrefab prefab)
        {
            List<CachablePrefab> freeInstances;
            if (!_freeInstances.TryGetValue(prefab, out freeInstances))
            {
                freeInstances = new List<CachablePrefab>();
                _freeInstances.Add(prefab, freeInstances);
            }
            return freeInstances;
        }
    }
}
