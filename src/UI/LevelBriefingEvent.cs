/*
 * An event with a LevelBriefingEventType subtype and the LevelBriefing that sent it as target.
 */
using Belmera.Common.Events;

namespace Zenritix.UI {
    public class LevelBriefingEvent : BaseEvent<LevelBriefingEventType, LevelBriefing> {
        public LevelBriefingEvent(LevelBriefingEventType subtype, LevelBriefing target) {
            Target = target;
            EventSubtype = subtype;
        }        
    }
}
