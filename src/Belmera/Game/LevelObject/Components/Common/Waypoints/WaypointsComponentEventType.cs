/*
 * Subtypes sent when a work waypoint gains its first blocker or loses its last.
 */
namespace Belmera.Game.LevelObject.Components.Common.Waypoints
{
    public enum WaypointsComponentEventType
    {
        Blocked,
        Unblocked
    }
}
