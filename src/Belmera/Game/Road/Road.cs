using System.Collections.Generic;
using System.Linq;
using Belmera.Utils.Singleton;
using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.Road
{
    /// <summary>
    /// The level's road waypoints.
    /// </summary>
    public class Road : SceneSingleton<Road>
    {
        [SerializeField]
        private List<Waypoint> _waypoints = new List<Waypoint>();

        /// <summary>
        /// The waypoint nearest to position among those carrying every given tag (null tags: any), or null.
        /// </summary>
        public IWaypoint GetNearestWaypoint(Vector3 position, TagCollection tags)
        {
            return _waypoints.Where(waypoint => tags == null || waypoint.Tags.Contains(tags))
                .OrderBy(waypoint => Vector3.Distance(waypoint.Position, position))
                .FirstOrDefault();
        }
    }
}
