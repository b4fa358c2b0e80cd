using System;
using System.Collections.Generic;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Events
{
    /// <summary>
    /// Application-wide listeners per event type. Dispatch works on a copy of the listeners, so a handler may
    /// add or remove listeners; removing one that was never added does nothing.
    /// </summary>
    public class EventManager : ApplicationSingleton<EventManager>
    {
        private readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

        public void AddEventListener<T>(Action<T> listener) where T : BaseEvent
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(typeof(T), out listeners))
            {
                listeners = new List<Delegate>();
                _listeners.Add(typeof(T), listeners);
            }
            listeners.Add(listener);
        }

        public void RemoveEventListener<T>(Action<T> listener) where T : BaseEvent
        {
            List<Delegate> listeners;
            if (_listeners.TryGetValue(typeof(T), out listeners))
            {
                listeners.Remove(listener);
            }
        }

        public void DispatchEvent<T>(T e) where T : BaseEvent
        {
            List<Delegate> listeners;
            if (!_listeners.TryGetValue(typeof(T), out listeners))
            {
                return;
            }
            foreach (Action<T> listener in listeners.ToArray())
            {
                listener(e);
            }
        }
    }
}
