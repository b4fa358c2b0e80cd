using System;
using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// A trigger asset: something that happens in the game and that conditions wait for.
    /// </summary>
    public abstract class BaseTrigger : ScriptableObject
    {
        /// <summary>
        /// Starts listening; onFired runs each time the trigger fires, until the handler stops listening.
        /// </summary>
        public abstract TriggerHandler Listen(Action onFired);
    }
}
