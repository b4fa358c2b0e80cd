/*
 * Shows a floating resource amount that shrinks and rises, then returns itself to the prefab
 * cache. Show labels the item with the count followed by the character listed for that resource in
 * the tooltip singleton's ResourcesChars. It then runs a 1.5-second tween, and OnHidden frees the
 * instance when the tween ends.
 */
using DG.Tweening;
using Zenritix.Level.LevelObjectUI;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.BackpackDrawer
{
    public class ResourceValueDrawerItem : MonoBehaviour
    {
        [SerializeField] private Text _text;

        public void Show(Belmera.Game.Resources.ResourceValue resourceValue)
        {
            // Reset needed because a reused cached instance was left at 0.1 scale by its previous
            // run.
            transform.localScale = Vector3.one;
            
            foreach (var resourceChar in SceneSingleton<LevelObjectTooltip>.Instance.ResourcesChars)
            {
                if (resourceChar.Resource != resourceValue.Resource)
                {
                    continue;
                }
                _text.text = $"{resourceValue.Count}{(char) resourceChar.CharCode}";
                break;
            }

            var sequence = DOTween.Sequence();
            sequence.onComplete += OnHidden;
            sequence.Append(transform.DOScale(0.1f, 1.5f));
            sequence.Join(transform.DOMoveY(transform.position.y + 2f, 1.5f));
            sequence.Play();
        }

        private void OnHidden()
        {
            var prefabsCache = SceneSingleton<PrefabsCache>.Instance;
            if (prefabsCache is null)
            {
                return;
            }
            prefabsCache.FreeCachedInstance(GetComponent<CachablePrefab>());
        }
    }
}
