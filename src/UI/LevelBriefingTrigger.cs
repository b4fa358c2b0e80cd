/*
 * A trigger asset for LevelBriefingEvent that can be created from the editor asset menu. Its
 * condition check returns true for every event of that type, whatever the subtype or handler.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Zenritix.UI {
    [CreateAssetMenu(menuName ="Zenritix/Triggers/LevelBriefing", fileName = "LievelBriefingTrigger")]
    public class LevelBriefingTrigger : Trigger<LevelBriefingEvent, LevelBriefingEventType, LevelBriefing> {
        public override bool EventFitsConditions(LevelBriefingEvent triggerEvent, TriggerHandler<LevelBriefingEvent, LevelBriefingEventType, LevelBriefing> triggerHandler) {
            return true;
        }
    }
}
