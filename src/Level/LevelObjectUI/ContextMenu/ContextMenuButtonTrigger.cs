/*
 * Trigger asset that accepts a context menu button event only when the button's task equals the
 * task set in the inspector, so a trigger handler can react to the button of one specific task.
 */
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    [CreateAssetMenu(menuName = "Zenritix/Triggers/Context menu button")]
    public class ContextMenuButtonTrigger : Trigger<ContextMenuButtonEvent, ContextMenuButtonEventType, ContextMenuButton>
    {
        [SerializeField] private Task _targetTask;

        public override bool EventFitsConditions(ContextMenuButtonEvent triggerEvent, TriggerHandler<ContextMenuButtonEvent, ContextMenuButtonEventType, ContextMenuButton> triggerHandler)
        {
            return triggerEvent.Target.Task == _targetTask;
        }
    }
}
