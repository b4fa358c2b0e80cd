using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Common.Waypoints;
using Belmera.Game.LevelObject.Components.Work.Waypoint;

namespace Belmera.Game.Road
{
    /// <summary>
    /// The waypoints of a work waypoint component got blocked or free.
    /// </summary>
    public class WaypointEvent : BaseEvent<WaypointsComponentEventType, WorkWaypointComponent>
    {
        public WaypointEvent(WaypointsComponentEventType eventSubtype, WorkWaypointComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
