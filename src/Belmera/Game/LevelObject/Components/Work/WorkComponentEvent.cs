/*
 * Event whose target is a work component; listeners read WorkProgress on STATE_UPDATED, and
 * COMPLETED also arrives when StopWork ends work early.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.Work
{
    public enum WorkComponentEventType
    {
        STATE_UPDATED,
        COMPLETED
    }

    public class WorkComponentEvent : BaseEvent<WorkComponentEventType, WorkComponent>
    {
        public WorkComponentEvent(WorkComponentEventType eventSubtype, WorkComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
