/*
 * Once the level has started, shows a warning animation on a randomly chosen level object that has
 * an eligible task. While no warning cycle is running, Update scans every level object's current
 * tasks each frame. It collects the objects with at least one eligible task and, if there are any,
 * starts a cycle on one of them. A cycle shows the pooled warning for 4.5 seconds, frees it, then
 * waits 6 more seconds before _active is cleared and scanning resumes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Level;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level
{
    public class TaskWarning : MonoBehaviour
    {
        [SerializeField]
        private GameObject _warningPrefab;

        [SerializeField]
        private Task[] _restrictedTasks;
        
        /// <summary>
        /// Set by ShowWarning and cleared by WarningCoroutine about 10.5 seconds later; while true,
        /// no scan runs and no second warning can start.
        /// </summary>
        private bool _active;

        private GameObject _warning;
        private CachablePrefab _warningPrefabCachable;

        /// <summary>
        /// Reused across scans and cleared before each one, so no new list is allocated per frame.
        /// </summary>
        private List<LevelObject> _levelObjectsWithTasks;

        private void Awake()
        {
            _levelObjectsWithTasks = new List<LevelObject>();

            _warningPrefabCachable = _warningPrefab.GetComponent<CachablePrefab>();
        }
        
        private void Update()
        {
            if (_active || !SceneSingleton<Belmera.Game.Level.Level>.Instance.Started)
            {
                return;
            }

            _levelObjectsWithTasks.Clear();
            
            foreach (LevelObject levelObject in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelObjects)
            {
                foreach (Task task in levelObject.CurrentState.Tasks)
                {
                    // The level config is assumed to be a ZenritixLevelConfig. Tasks are skipped on objects
                    // without an unblocked WorkWaypointComponent, and when they are restricted either by
                    // the level config or by this component's own list.
                    if (!task.IsTaskAvailable(levelObject) || levelObject.GetComponent<WorkWaypointComponent>() == null || levelObject.GetComponent<WorkWaypointComponent>().Blocked || ((ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks.Contains(task) || _restrictedTasks.Contains(task))
                    {
                        continue;
                    }
                    
                    _levelObjectsWithTasks.Add(levelObject);
                    
                    // The break adds each object at most once, however many eligible tasks it has,
                    // so every qualifying object has an equal chance of being picked.
                    break;
                }
            }

            if (_levelObjectsWithTasks.Count > 0)
            {
                // The int overload excludes its upper bound, so the index runs from 0 to Count-1.
                ShowWarning(_levelObjectsWithTasks[UnityEngine.Random.RandomRange(0, _levelObjectsWithTasks.Count)]);
            }
        }

        private void ShowWarning(LevelObject levelObject)
        {      
            _active = true;
            
            _warning = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_warningPrefabCachable);

            // The warning is parented under the level object itself rather than under this
            // component, so it moves with that object while shown.
            _warning.transform.SetParent(levelObject.transform, false);
            
            UIElementPosition warningPositionInformation = null;

            var uiElementsPositions = levelObject.GetComponent<UIElementsPositionsComponent>();
            var targetTransform = levelObject.transform;

            if (uiElementsPositions != null)
            {
                warningPositionInformation = uiElementsPositions.GetUIElementPositionFor(_warningPrefab);
            }

            if (warningPositionInformation == null)
            {
                _warning.transform.position = targetTransform.position;
                _warning.transform.localScale = Vector3.one;
            }
            else
            {
                // This uses the same rule as the drawers: the offset is rotated by the object's
                // rotation and then added to its position.
                _warning.transform.position = targetTransform.rotation * warningPositionInformation.ElementPosition + targetTransform.position;
                _warning.transform.localScale = warningPositionInformation.ElementScale;
            }

            StartCoroutine(WarningCoroutine());
        }

        private IEnumerator WarningCoroutine()
        {
            var warningAnimator = _warning.GetComponent<Animator>();

            warningAnimator.SetTrigger("Show");

            yield return new WaitForSeconds(4.5f);
            
            // Resetting clears any pending Show trigger, so the pooled instance does not carry it
            // into its next use.
            warningAnimator.ResetTrigger("Show");
            
            SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(_warning.GetComponent<CachablePrefab>());
            
            // This wait runs after the warning is freed, and no new warning is chosen until it
            // ends.
            yield return new WaitForSeconds(6);
            
            _active = false;
        }
    }
}
