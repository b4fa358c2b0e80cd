/*
 * On every enable, takes one cached goal item per win condition in the level config, binds the
 * condition to it and parents it under the container in config order.
 */
using Belmera.Game.Level;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level
{
    public class LevelGoalsContainer : MonoBehaviour
    {
        [SerializeField]
        private GameObject _levelGoal;
        [SerializeField]
        private RectTransform _container;

        private CachablePrefab _levelGoalCachable;

        private void OnEnable()
        {
            _levelGoalCachable = _levelGoal.GetComponent<CachablePrefab>();
            foreach (var condition in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.WinConditions)
            {
                var goalGO = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_levelGoalCachable, null);
                goalGO.GetComponent<LevelGoalUI>().LevelCondition = condition;
                // Parented after binding; passing false keeps the item's local layout values.
                goalGO.transform.SetParent(_container, false);
            }
        }
    }
}
