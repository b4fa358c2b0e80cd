/*
 * Bonus assets apply a list of resource amounts to the running level. Activate adds each amount
 * once and dispatches Activated. For an Active bonus, it then waits on the level until level time
 * has advanced by Duration, subtracts the same amounts and dispatches Deactivated. A paused or
 * unstarted level does not advance level time, so the bonus stays in effect.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Bonuses
{
    public enum BonusType
    {
        Passive,
        Active
    }

    /// <summary>
    /// Adds its resources to the level when activated; an Active bonus takes them back after Duration level
    /// seconds.
    /// </summary>
    public class Bonus : ScriptableObject
    {
        [SerializeField]
        private BonusType _type;

        [SerializeField]
        private float _duration;

        [SerializeField]
        private List<ResourceValue> _resources = new List<ResourceValue>();

        public BonusType Type
        {
            get { return _type; }
        }

        public float Duration
        {
            get { return _duration; }
        }

        public void Activate()
        {
            Level.Level level = SceneSingleton<Level.Level>.Instance;
            AddResources(level, 1f, BonusEventType.Activated);
            if (_type == BonusType.Active)
            {
                // The coroutine runs on the level, since a ScriptableObject cannot host one;
                // destroying the level ends the wait without the subtraction.
                level.StartCoroutine(Deactivate(level));
            }
        }

        private IEnumerator Deactivate(Level.Level level)
        {
            // Example: activated at level time 12 with Duration 5, the resources are taken back on
            // the first frame at level time 17 or later.
            float endTime = level.CurrentLevelTime + _duration;
            while (level.CurrentLevelTime < endTime)
            {
                yield return null;
            }
            AddResources(level, -1f, BonusEventType.Deactivated);
        }

        private void AddResources(Level.Level level, float sign, BonusEventType eventType)
        {
            foreach (ResourceValue resourceValue in _resources)
            {
                level.AddResource(resourceValue.Resource, sign * resourceValue.Count);
            }
            SceneSingleton<EventManager>.Instance.DispatchEvent(new BonusEvent(eventType, this));
        }
    }
}
