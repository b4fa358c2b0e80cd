/*
 * Trigger asset that fires for dialog events whose target index equals the configured dialog
 * index, letting other systems react to one particular dialog.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Zenritix.Level.Dialogs
{
    [CreateAssetMenu(menuName = "Zenritix/Triggers/Dialog", fileName = "DialogTrigger")]
    public class DialogTrigger : Trigger<DialogEvent, DialogEventType, int>
    {
        [SerializeField]
        private int _dialogIndex;

        public override bool EventFitsConditions(DialogEvent triggerEvent, TriggerHandler<DialogEvent, DialogEventType, int> triggerHandler)
        {
            return triggerEvent.Target == _dialogIndex;
        }
    }
}
