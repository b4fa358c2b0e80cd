/*
 * A trigger asset tested against each ResourceValueEvent through EventFitsConditions; the handler
 * argument is not used.
 */
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Fires when its resource changes and the level then holds at least ResourceCount of it.
    /// </summary>
    public class ResourceValueTrigger : Trigger<ResourceValueEvent, ResourceValueEventType, ResourceValue>
    {
        [SerializeField]
        private Resource _resource;

        [SerializeField]
        private float _resourceCount;

        public Resource Resource
        {
            get { return _resource; }
        }

        public float ResourceCount
        {
            get { return _resourceCount; }
        }

        public override bool EventFitsConditions(ResourceValueEvent triggerEvent,
            TriggerHandler<ResourceValueEvent, ResourceValueEventType, ResourceValue> triggerHandler)
        {
            // Compares asset references; with a threshold of 5, counts of 5 and 7 match while 4.9
            // does not, and each later change that stays at or above 5 matches again.
            return triggerEvent.Target.Resource == _resource && triggerEvent.Target.Count >= _resourceCount;
        }
    }
}
