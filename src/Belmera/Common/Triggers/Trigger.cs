using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// Fires on a TEvent of one of its subtypes (any, when none is listed) that fits the subclass's conditions.
    /// </summary>
    public abstract class Trigger<TEvent, TSubtype, TTarget> : BaseTrigger where TEvent : BaseEvent<TSubtype, TTarget>
    {
        [SerializeField]
        private List<TSubtype> _eventSubtypes = new List<TSubtype>();

        public abstract bool EventFitsConditions(TEvent triggerEvent, TriggerHandler<TEvent, TSubtype, TTarget> triggerHandler);

        public override TriggerHandler Listen(Action onFired)
        {
            return new TriggerHandler<TEvent, TSubtype, TTarget>(this, onFired);
        }

        internal bool Fits(TEvent triggerEvent, TriggerHandler<TEvent, TSubtype, TTarget> triggerHandler)
        {
            return (_eventSubtypes.Count == 0 || _eventSubtypes.Contains(triggerEvent.EventSubtype))
                   && EventFitsConditions(triggerEvent, triggerHandler);
        }
    }
}
