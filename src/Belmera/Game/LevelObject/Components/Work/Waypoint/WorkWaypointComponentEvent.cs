/*
 * Event a work waypoint sends when it becomes blocked or unblocked, typed to the component so
 * listeners can read its Waypoints and Blocked directly.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Common.Waypoints;

namespace Belmera.Game.LevelObject.Components.Work.Waypoint
{
    public class WorkWaypointComponentEvent : BaseEvent<WaypointsComponentEventType, WorkWaypointComponent>
    {
        public WorkWaypointComponentEvent(WaypointsComponentEventType eventSubtype, WorkWaypointComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
