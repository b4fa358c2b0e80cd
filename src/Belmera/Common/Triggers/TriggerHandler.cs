/*
 * Connects a trigger asset to the EventManager. Each handler subscribes its own OnEvent for TEvent
 * in the constructor, so a manager must exist then. On each event it asks the trigger whether the
 * event fits, and runs the callback if so. StopListen unsubscribes that same method and tolerates
 * a missing manager.
 */
using System;
using Belmera.Common.Events;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// One listener of a trigger, made by BaseTrigger.Listen.
    /// </summary>
    public abstract class TriggerHandler
    {
        public abstract void StopListen();
    }

    public class TriggerHandler<TEvent, TSubtype, TTarget> : TriggerHandler where TEvent : BaseEvent<TSubtype, TTarget>
    {
        private readonly Trigger<TEvent, TSubtype, TTarget> _trigger;
        private readonly Action _onFired;

        public TriggerHandler(Trigger<TEvent, TSubtype, TTarget> trigger, Action onFired)
        {
            _trigger = trigger;
            _onFired = onFired;
            SceneSingleton<EventManager>.Instance.AddEventListener<TEvent>(OnEvent);
        }

        public override void StopListen()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<TEvent>(OnEvent);
        }

        private void OnEvent(TEvent triggerEvent)
        {
            if (_trigger.Fits(triggerEvent, this))
            {
                _onFired();
            }
        }
    }
}
