using System;
using Belmera.Common.Events;
using Belmera.Common.Triggers;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// A condition that completes when its trigger fires, announcing each change with a LevelConditionEvent.
    /// </summary>
    [Serializable]
    public class LevelCondition
    {
        [SerializeField]
        private BaseTrigger _trigger;

        private TriggerHandler _handler;

        public BaseTrigger Trigger
        {
            get { return _trigger; }
        }

        public bool IsComplete { get; private set; }

        /// <summary>
        /// Starts incomplete and listens to the trigger until StopListen.
        /// </summary>
        public virtual void StartListen()
        {
            StopListen();
            IsComplete = false;
            _handler = _trigger.Listen(() => SetComplete(true));
        }

        public virtual void StopListen()
        {
            _handler?.StopListen();
            _handler = null;
        }

        protected void SetComplete(bool complete)
        {
            if (IsComplete == complete)
            {
                return;
            }
            IsComplete = complete;
            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelConditionEvent(
                complete ? LevelConditionEventType.Completed : LevelConditionEventType.Cancelled, this));
        }
    }
}
