/*
 * Lists the inspector-set descriptions of the objects a level object produces and hands that list
 * out as a read-only sequence.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Producer.ObjectProducer
{
    /// <summary>
    /// The objects this level object produces.
    /// </summary>
    public class ObjectProducerComponent : MonoBehaviour
    {
        [SerializeField]
        private List<ProducedObjectDescription> _producedObjects = new List<ProducedObjectDescription>();

        /// <summary>
        /// Returns the serialized list itself, so an empty list means nothing is produced.
        /// </summary>
        public IEnumerable<ProducedObjectDescription> ObjectsToBeProduced()
        {
            return _producedObjects;
        }
    }
}
