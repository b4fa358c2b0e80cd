/*
 * Trigger asset that fires on tutorial events whose target index equals the configured
 * _tutorialIndex. This check does not look at whether the hint was shown or hidden.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Zenritix.Level.Tutorial
{
    [CreateAssetMenu(menuName = "Zenritix/Triggers/Tutorial")]
    public class TutorialTrigger : Trigger<TutorialEvent, TutorialEventType, int>
    {
        [SerializeField]
        private int _tutorialIndex;

        public override bool EventFitsConditions(TutorialEvent triggerEvent,
            TriggerHandler<TutorialEvent, TutorialEventType, int> triggerHandler)
        {
            return triggerEvent.Target == _tutorialIndex;
        }
    }
}
