/*
 * Serializable pair of a resource asset and a float amount, set in the inspector or by the
 * two-argument constructor and read-only afterwards; the parameterless constructor leaves the
 * resource null and the count zero.
 */
using System;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// An amount of a resource.
    /// </summary>
    [Serializable]
    public class ResourceValue
    {
        [SerializeField]
        private Resource _resource;

        [SerializeField]
        private float _count;

        public ResourceValue()
        {
        }

        public ResourceValue(Resource resource, float count)
        {
            _resource = resource;
            _count = count;
        }

        public Resource Resource
        {
            get { return _resource; }
        }

        public float Count
        {
            get { return _count; }
        }
    }
}
