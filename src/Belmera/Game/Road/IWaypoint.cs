/*
 * Any waypoint, exposed to road and work code only by position.
 */
using UnityEngine;

namespace Belmera.Game.Road
{
    public interface IWaypoint
    {
        Vector3 Position { get; }
    }
}
