using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belmera.Utils.Tags
{
    /// <summary>
    /// The tags of a level object, waypoint or tooltip state.
    /// </summary>
    [Serializable]
    public class TagCollection : IEnumerable<string>
    {
        [SerializeField]
        private List<string> _tags = new List<string>();

        public int Count
        {
            get { return _tags.Count; }
        }

        /// <summary>
        /// True when every given tag is in this collection.
        /// </summary>
        public bool Contains(IEnumerable<string> tags)
        {
            return tags.All(_tags.Contains);
        }

        /// <summary>
        /// True when the two collections have any tag in common.
        /// </summary>
        public bool HasIntersection(TagCollection other)
        {
            return other != null && _tags.Any(other._tags.Contains);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _tags.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
