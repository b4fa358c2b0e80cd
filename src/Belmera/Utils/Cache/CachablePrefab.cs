using UnityEngine;

namespace Belmera.Utils.Cache
{
    /// <summary>
    /// Marks a prefab that PrefabsCache pools; on an instance it names the prefab it was made from.
    /// </summary>
    public class CachablePrefab : MonoBehaviour
    {
        /// <summary>
        /// The prefab of a cached instance; null on the prefab itself.
        /// </summary>
        public CachablePrefab Prefab { get; internal set; }
    }
}
