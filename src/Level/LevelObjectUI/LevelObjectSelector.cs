/*
 * Draws one highlight ring under the level object the mouse is over, using the green list when a
 * task on it can be started and the red list otherwise. Mouse events pick and clear the active
 * object, and resource value changes and waypoint events redraw the ring for it to recompute its
 * colour. ShowSelectorOnActiveObject frees the previous ring before taking a new one from
 * PrefabsCache, so this component keeps at most one ring. GetPosition supplies that ring's
 * position, scale and prefab from the object's UIElementsPositionsComponent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenritix.Common;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Resources;
using Belmera.Game.Road;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI
{
    public class LevelObjectSelector : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _container;

        /// <summary>
        /// Candidate ring prefabs, searched in order. The first element is also the fallback when
        /// the object has no position for any of them, so the list needs at least one entry.
        /// </summary>
        [SerializeField]
        private List<GameObject> _greenSelectors;

        /// <summary>
        /// Used instead of the green list when no task can be started on the active object, with
        /// the same ordering and fallback rules.
        /// </summary>
        [SerializeField]
        private List<GameObject> _redSelectors;

        /// <summary>
        /// The pooled ring currently shown, or null; HideSelector returns it to PrefabsCache.
        /// </summary>
        private GameObject _activeSelector;
        /// <summary>
        /// Object under the mouse; while it is non-null, the resource and waypoint handlers redraw
        /// the ring for it.
        /// </summary>
        private LevelObject _activeLevelObject;

        private void Awake()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnLevelResourcesChanged);
            SceneSingleton<EventManager>.Instance.AddEventListener<WaypointEvent>(OnWaypointEvent);

            var maskSprite = ((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).SelectorsMask;
            // The level config's mask sprite replaces the one on this object's SpriteMask only
            // when it is set.
            if (maskSprite != null) GetComponent<SpriteMask>().sprite = maskSprite;
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnLevelResourcesChanged);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<WaypointEvent>(OnWaypointEvent);
        }

        private void OnLevelMouseEvent(LevelMouseEvent levelMouseEvent)
        {
            // Mouse events on anything that is not a LevelObject leave the current selection and
            // ring untouched.
            if (!(levelMouseEvent.Target is LevelObject)) return;
            _activeLevelObject = (LevelObject) levelMouseEvent.Target;

            // Objects with no state or no tasks never get a ring and are deselected, whatever the
            // event subtype.
            if (_activeLevelObject == null || _activeLevelObject.CurrentState == null ||
                _activeLevelObject.CurrentState.Tasks.Count == 0)
            {
                HideSelector();
                _activeLevelObject = null;
                return;
            }

            // Subtypes other than MouseOver and MouseLeave keep the object selected without
            // redrawing.
            if (levelMouseEvent.EventSubtype == LevelMouseEventType.MouseOver)
            {
                ShowSelectorOnActiveObject();
            }
            else if (levelMouseEvent.EventSubtype == LevelMouseEventType.MouseLeave)
            {
                HideSelector();
                _activeLevelObject = null;
            }
        }

        private void OnWaypointEvent(WaypointEvent waypointEvent)
        {
            // Any waypoint event triggers a redraw, regardless of which object it concerns.
            if (_activeLevelObject == null) return;

            HideSelector();
            ShowSelectorOnActiveObject();
        }

        private void OnLevelResourcesChanged(ResourceValueEvent resourceValueEvent)
        {
            // Only value changes redraw; other resource event subtypes are ignored.
            if (_activeLevelObject == null || resourceValueEvent.EventSubtype !=
                ResourceValueEventType.ResourceValueChanged) return;

            HideSelector();
            ShowSelectorOnActiveObject();
        }

        private void ShowSelectorOnActiveObject()
        {
            // Freeing first keeps at most one ring alive and leaves _activeSelector null for the
            // fallback check below.
            HideSelector();

            var workWaypoint = _activeLevelObject.GetComponent<WorkWaypointComponent>();

            // Every task must exist and at least one that the level config does not restrict must be
            // available, and there must be a work waypoint that is not blocked (the ring ignores clicks
            // on objects without one). Otherwise the red list is used.
            var restrictedTasks = ((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks;
            var canExecuteTask = _activeLevelObject != null
                                 && _activeLevelObject.CurrentState != null
                                 && _activeLevelObject.CurrentState.Tasks.Count > 0
                                 && _activeLevelObject.CurrentState.Tasks.Any(task => !restrictedTasks.Contains(task) && task.IsTaskAvailable(_activeLevelObject))
                                 && workWaypoint != null && !workWaypoint.Blocked;
            
            var greenOrRedSelectors = canExecuteTask ? _greenSelectors : _redSelectors;
            var selectorPosition = GetPosition(_activeLevelObject, greenOrRedSelectors);
            // Item3 is the matched prefab; it is null when the object has no position entry for
            // any prefab in the chosen list.
            if (selectorPosition.Item3 != null)
            {
                _activeSelector = SceneSingleton<PrefabsCache>.Instance
                    .GetCachedInstanceForPrefab(selectorPosition.Item3.GetComponent<CachablePrefab>(), _container);
            }

            // Reached when nothing matched or the cache returned no instance. The first prefab of
            // the chosen list is then used, placed at the object's own position with unit scale.
            if (_activeSelector == null)
            {
                _activeSelector = SceneSingleton<PrefabsCache>.Instance
                    .GetCachedInstanceForPrefab(greenOrRedSelectors[0].GetComponent<CachablePrefab>(), _container);
            }

            // Item1 and Item2 are the world position and scale computed by GetPosition.
            _activeSelector.transform.position = selectorPosition.Item1;
            _activeSelector.transform.localScale = selectorPosition.Item2;
        }

        /// <summary>
        /// Tries greenOrRedSelectors in order, falling back to the green list when it is null.
        /// Without a matching entry it returns the object's position, scale (1,1,1) and a null
        /// prefab. With one, the local offset is rotated and added: an object at (5,0,2) with no
        /// rotation and offset (0,1,0) gives (5,1,2).
        /// </summary>
        public Tuple<Vector3, Vector3, GameObject> GetPosition(LevelObject levelObject,
            List<GameObject> greenOrRedSelectors = null)
        {
            GameObject matchedSelectorPrefab = null;
            Vector3 position = Vector3.zero;
            Vector3 scale = Vector3.one;

            if (greenOrRedSelectors == null)
            {
                greenOrRedSelectors = _greenSelectors;
            }
            
            UIElementPosition uiSelectorPosition = null;
            var uiElementsComponent = levelObject.GetComponent<UIElementsPositionsComponent>();
            if (uiElementsComponent != null)
            {
                // Stops at the first prefab that has an entry, so list order sets priority.
                foreach (var selectorPrefab in greenOrRedSelectors)
                {
                    uiSelectorPosition = uiElementsComponent.GetUIElementPositionFor(selectorPrefab);
                    if (uiSelectorPosition == null)
                    {
                        continue;
                    }

                    matchedSelectorPrefab = selectorPrefab;

                    break;
                }
            }


            if (uiSelectorPosition == null)
            {
                position = levelObject.transform.position;
            }
            else
            {
                var levelObjectTransform = levelObject.transform;
                position = levelObjectTransform.rotation * uiSelectorPosition.ElementPosition +
                           levelObjectTransform.position;
                scale = uiSelectorPosition.ElementScale;
            }

            return new Tuple<Vector3, Vector3, GameObject>(position, scale, matchedSelectorPrefab);
        }

        private void HideSelector()
        {
            // Repeated calls do nothing once no ring is shown, which lets callers hide
            // unconditionally before showing.
            if (_activeSelector == null) return;

            SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(_activeSelector.GetComponent<CachablePrefab>());
            _activeSelector = null;
        }
    }
}
