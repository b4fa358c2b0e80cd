/*
 * Scene-wide controller that turns left clicks on level objects into tasks or a context menu ring.
 * Init subscribes to task, mouse and waypoint events and indexes the configured icons by task. A
 * click on an object whose current state offers one unrestricted task with no icon runs that task
 * at once. Several tasks, or a single unrestricted task with an icon, open the ring, and a state
 * with no tasks cancels work that has not started. A blocked work waypoint cancels the object's
 * current task, and the first queued task event marks the level as started.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Common.Waypoints;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    public class LevelContextMenu : SceneSingleton<LevelContextMenu>
    {
        [SerializeField] private List<IconForTask> _iconsForTasks;
        [SerializeField] private GameObject _contextMenuRingPrefab;
        
        /// <summary>
        /// The open ring instance, or null; it is cleared as soon as hiding starts, so a later
        /// click takes a new instance from the cache.
        /// </summary>
        private GameObject _contextMenuRing;

        private Dictionary<Task, IconForTask> _iconsByTasks;

        protected override void Init()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<TaskInQueueEvent>(OnTaskEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEventHandler);
            SceneSingleton<EventManager>.Instance.AddEventListener<WorkWaypointComponentEvent>(OnWorkWaypointEventHandler);
            
            _iconsByTasks = new Dictionary<Task, IconForTask>();

            foreach (var icon in _iconsForTasks)
            {
                // Dictionary.Add throws if two entries share the same task, so each task may be
                // configured once.
                _iconsByTasks.Add(icon.Task, icon);
            }
        }
        
        private void OnWorkWaypointEventHandler(WorkWaypointComponentEvent workWaypointComponentEvent)
        {
            if (workWaypointComponentEvent.EventSubtype != WaypointsComponentEventType.Blocked)
            {
                return;
            }

            // The event target must carry a WorkComponent with a running task; otherwise there is
            // nothing to cancel.
            var work = workWaypointComponentEvent.Target.GetComponent<WorkComponent>();
            if (work == null || work.CurrentTask is null)
            {
                return;
            }

            var taskManager = SceneSingleton<TaskManager>.Instance;
            if (taskManager is null)
            {
                return;
            }

            taskManager.CancelTask(work.CurrentTask);
        }
        
        protected override void OnDestroy()
        {
            var eventManager = SceneSingleton<EventManager>.Instance;

            if (eventManager is not null)
            {
                eventManager.RemoveEventListener<WorkWaypointComponentEvent>(OnWorkWaypointEventHandler);
            }

            eventManager = SceneSingleton<EventManager>.Instance;
            if (eventManager is not null)
            {
                eventManager.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEventHandler);
            }
            
            eventManager = SceneSingleton<EventManager>.Instance;
            if (eventManager is not null)
            {
                eventManager.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
            }
            base.OnDestroy();
        }
        
        private void OnTaskEvent(TaskInQueueEvent taskInQueueEvent)
        {
            // Any queued task event, whatever its subtype, marks the level started; the handler
            // then unsubscribes so this happens only once.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Started = true;
            SceneSingleton<EventManager>.Instance.RemoveEventListener<TaskInQueueEvent>(OnTaskEvent);
        }

        private void OnLevelMouseEventHandler(Belmera.Game.Level.LevelMouseEvent levelMouseEvent)
        {
            if (levelMouseEvent.EventSubtype != LevelMouseEventType.MouseLeftButton)
            {
                return;
            }
            var levelObject = levelMouseEvent.Target as Belmera.Game.LevelObject.LevelObject;

            // Clicks on targets that are not level objects close the ring.
            if (levelObject == null)
            {
                HideContextMenuRing();
                return;
            }

            var waypointComponent = levelObject.GetComponent<WorkWaypointComponent>();
            // Objects without a work waypoint, or with a blocked one, ignore clicks and leave any
            // open ring as it is.
            if (waypointComponent == null || waypointComponent.Blocked)
            {
                return;
            }
            
            if (levelObject.CurrentState?.Tasks != null && levelObject.CurrentState.Tasks.Count > 0)
            {
                // Direct path: exactly one task, with no icon configured for it and not restricted
                // by the level config. Such a task has no button, so it is queued without showing
                // a menu.
                if (levelObject.CurrentState.Tasks.Count == 1 && !_iconsByTasks.ContainsKey(levelObject.CurrentState.Tasks.First())
                    && !((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks.Contains(levelObject.CurrentState.Tasks.First())) //Выполнить основную задачу и скрыть меню
                {
                    HideContextMenuRing();
                    
                    var isCostWithDragonfly = false;
                    // A cost counts as needing the dragonfly when its resource is a WorkerResource
                    // whose asset name is exactly "Dragonfly".
                    foreach (var taskCost in levelObject.CurrentState.Tasks.First().GetCurrentCosts(levelObject))
                    {
                        if (taskCost.Resource is WorkerResource && taskCost.Resource.name == "Dragonfly")
                        {
                            isCostWithDragonfly = true;
                        }
                    }

                    if (isCostWithDragonfly)
                    {
                        var dragonfly = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(IEnumerableExt.Yield("Dragonfly"));
                        // The task is queued only while the object tagged Dragonfly is in its Idle
                        // state; otherwise the busy alert is shown and nothing is queued.
                        if (dragonfly.CurrentStateName == "Idle")
                        {
                            SceneSingleton<TaskManager>.Instance.AddTask(levelObject, levelObject.CurrentState.Tasks.First());
                        }
                        else
                        {
                            SceneSingleton<LevelObjectTooltip>.Instance.ShowAlert(levelObject, "tooltip_dragonfly_busy");
                        }
                    }
                    else
                    {
                        SceneSingleton<TaskManager>.Instance.AddTask(levelObject, levelObject.CurrentState.Tasks.First());
                    }

                }
                else if (levelObject.CurrentState.Tasks.Count > 1 //В противном случае - показать меню возможных задач
                         || !((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks.Contains(levelObject.CurrentState.Tasks.First()))
                {
                    // Reached with several tasks, or one unrestricted task that has an icon; a
                    // single restricted task matches neither branch, so the click does nothing.
                    // The ring is taken from the cache once and reused across clicks until hidden.
                    if (_contextMenuRing == null)
                    {
                        _contextMenuRing = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_contextMenuRingPrefab.GetComponent<CachablePrefab>());
                        _contextMenuRing.transform.SetParent(transform, false);
                    }

                    var uiElementsPositions = levelObject.GetComponent<UIElementsPositionsComponent>();
                    UIElementPosition uiElementPosition = null;
                    if (uiElementsPositions != null)
                    {
                        uiElementPosition = uiElementsPositions.GetUIElementPositionFor(_contextMenuRingPrefab);
                    }

                    // Without a configured position the ring sits on the object's origin at unit
                    // scale; with one, the local offset is rotated by the object's rotation and
                    // added to its position.
                    if (uiElementPosition is null)
                    {
                        _contextMenuRing.transform.position = levelObject.transform.position;
                        _contextMenuRing.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        _contextMenuRing.transform.position = levelObject.transform.rotation * uiElementPosition.ElementPosition + levelObject.transform.position;
                        _contextMenuRing.transform.localScale = uiElementPosition.ElementScale;
                    }

                    // Passing the state's own list lets ShowTasks skip rebuilding when the same
                    // object state is clicked again.
                    _contextMenuRing.GetComponent<ContextMenuRing>().ShowTasks(levelObject, levelObject.CurrentState.Tasks, _iconsByTasks);
                }
            }
            else
            {
                HideContextMenuRing();

                var work = levelObject.GetComponent<WorkComponent>();
                if (work != null)
                {
                    if (work.CurrentTask is not null)
                    {
                        // With no tasks offered, the clicked object's current task is cancelled
                        // only while its progress is still below float.Epsilon; tasks with any
                        // progress continue.
                        if (work.WorkProgress < float.Epsilon)
                        {
                            SceneSingleton<TaskManager>.Instance.CancelTask(work.CurrentTask);
                        }
                    }
                }

            }
        }

        public void HideContextMenuRing()
        {
            if (_contextMenuRing == null)
            {
                return;
            }
            // Hide animates the ring away and frees it to the cache on its own; dropping the
            // reference now lets the next ring open while the old one is still shrinking.
            _contextMenuRing.GetComponent<ContextMenuRing>().Hide();
            _contextMenuRing = null;
        }
    }
}
