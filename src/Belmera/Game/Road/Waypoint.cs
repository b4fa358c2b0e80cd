using System;
using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.Road
{
    /// <summary>
    /// A waypoint set up in the scene: a world position and its tags.
    /// </summary>
    [Serializable]
    public class Waypoint : IWaypoint
    {
        [SerializeField]
        private Vector3 _position;

        [SerializeField]
        private TagCollection _tags = new TagCollection();

        public Vector3 Position
        {
            get { return _position; }
        }

        public TagCollection Tags
        {
            get { return _tags; }
        }
    }
}
