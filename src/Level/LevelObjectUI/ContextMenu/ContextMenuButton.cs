/*
 * One selectable task button in the context ring. Show binds it to a level object, task and icon
 * set, sets sprite and interactability from the task's availability, and dispatches a
 * ContextMenuButtonEvent saying whether it opened available or not. While enabled it re-evaluates
 * availability on every ResourceValueEvent, so the button follows resource changes. Hovering sets
 * the level's IgnoreMouse flag and shows task info in the tooltip, and StartTask queues the task
 * with the TaskManager.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    public class ContextMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private Button _button;

        private Task _task;
        public Task Task => _task;

        private IconForTask _icon;
        private LevelObject _levelObject;
        public Image IconImage => _iconImage;
        
        private void OnEnable()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }
        
        private void OnDisable()
        {
            var eventManager = SceneSingleton<EventManager>.Instance;
            if (eventManager is null)
            {
                return;
            }

            eventManager.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }
        
        /// <summary>
        /// Resource amounts change task availability, so the icon and interactable state are
        /// recomputed on each change.
        /// </summary>
        private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent)
        {
            RefreshIcon();
        }

        public void Show(LevelObject levelObject, Task task, IconForTask icon)
        {
            _task = task;
            _icon = icon;
            _levelObject = levelObject;
            RefreshIcon();

            if (_task.IsTaskAvailable(levelObject))
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new ContextMenuButtonEvent(ContextMenuButtonEventType.ShowAvailable, this));
            }
            else
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new ContextMenuButtonEvent(ContextMenuButtonEventType.ShowUnavailable, this));
            }
        }

        public void StartTask()
        {
            // Availability is checked again because resources may have changed since the icon was
            // last refreshed; an unavailable task does nothing.
            if (!_task.IsTaskAvailable(_levelObject))
            {
                return;
            }
            
            SceneSingleton<LevelContextMenu>.Instance.HideContextMenuRing();
            // The flag was set on pointer enter; clearing it here returns mouse handling to the
            // level once the menu closes.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            
            SceneSingleton<TaskManager>.Instance.AddTask(_levelObject, _task);
        }

        private void RefreshIcon()
        {
            _iconImage.sprite = _task.IsTaskAvailable(_levelObject) ? _icon.ActiveIcon : _icon.InactiveIcon;
            _button.interactable = _task.IsTaskAvailable(_levelObject);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Keeps the level from also reacting to the mouse while the pointer is over the
            // button.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = true;
            SceneSingleton<LevelObjectTooltip>.Instance.ShowContextTaskInfo(_levelObject, _task, this);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            SceneSingleton<LevelObjectTooltip>.Instance.Hide();
        }
    }
}
