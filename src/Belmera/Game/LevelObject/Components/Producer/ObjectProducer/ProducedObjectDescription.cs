/*
 * One serializable entry of a producer's list, naming the prefab to produce.
 */
using System;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    [Serializable]
    public class ProducedObjectDescription
    {
        /// <summary>
        /// The produced level object's prefab.
        /// </summary>
        [SerializeField]
        private GameObject _producedObject;

        /// <summary>
        /// Null when no prefab is assigned in the inspector.
        /// </summary>
        public GameObject ProducedObject
        {
            get { return _producedObject; }
        }
    }
}
