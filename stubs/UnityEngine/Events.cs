// Stand-in for Unity's UnityEvent types: only what this project calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent listeners (wired "in the scene", see Host.AddPersistentListener) run first, then runtime ones.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void Invoke()
        {
            foreach (Delegate d in persistent.ToArray()) ((UnityAction)d)();
            foreach (Delegate d in runtime.ToArray()) ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in persistent.ToArray()) ((UnityAction<T0>)d)(arg0);
            foreach (Delegate d in runtime.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
