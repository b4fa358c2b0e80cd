/*
 * Builds the level's resource bar on Awake. For each resource listed in the level config's
 * OnLevelResources, it looks up an icon in _resourceDescriptions and takes an icon instance from
 * the prefab cache. It parents that instance under this panel and binds its ResourceIndicator to
 * the resource. Resources with no matching description, or with a description that has no icon,
 * get no entry.
 */
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class ResourcePanel : UnityEngine.MonoBehaviour
    {
        [Serializable]
        public class ResourceDescription
        {
            [SerializeField]
            private Sprite _icon;

            [SerializeField]
            private Belmera.Game.Resources.Resource _resource;

            public Sprite Icon
            {
                get
                {
                    return _icon;
                }
            }

            public Belmera.Game.Resources.Resource Resource
            {
                get
                {
                    return _resource;
                }
            }
        }

        [SerializeField] private ResourceDescription[] _resourceDescriptions;

        [SerializeField] private GameObject _resourceIconPrefab;

        private void Awake()
        {
            var cachablePrefab = _resourceIconPrefab.GetComponent<CachablePrefab>();

            foreach (var resourceValue in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.OnLevelResources)
            {
                Sprite icon = null;
                // The first description whose resource matches wins; later duplicates are ignored.
                foreach (var resourceDescription in _resourceDescriptions)
                {
                    if (resourceDescription.Resource != resourceValue.Resource)
                        continue;

                    icon = resourceDescription.Icon;
                    break;
                }

                if(icon == null)
                    continue;

                GameObject resourceIcon = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(cachablePrefab);
                resourceIcon.GetComponentInChildren<ResourceIndicator>().SetResource(resourceValue.Resource);
                // worldPositionStays is false, so the instance keeps its prefab-local layout under
                // the panel instead of its previous world placement.
                resourceIcon.transform.SetParent(transform, false);

                var image = resourceIcon.GetComponentInChildren<Image>();
                image.sprite = icon;
                // SetNativeSize sizes the image to the sprite's own pixel size, so icons of
                // different sizes are not stretched to one box.
                image.SetNativeSize();
            }
        }
    }
}
