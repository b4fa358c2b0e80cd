/*
 * Adds an optional cancel trigger to a level condition: while listening, each firing marks the
 * condition incomplete, and StopListen releases that handler with the base listener.
 */
using System;
using Belmera.Common.Triggers;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// A level condition that its cancel trigger (optional) makes incomplete again.
    /// </summary>
    [Serializable]
    public class CancelableLevelCondition : LevelCondition
    {
        [SerializeField]
        private BaseTrigger _cancelTrigger;

        private TriggerHandler _cancelHandler;

        public override void StartListen()
        {
            base.StartListen();
            if (_cancelTrigger != null)
            {
                _cancelHandler = _cancelTrigger.Listen(() => SetComplete(false));
            }
        }

        public override void StopListen()
        {
            base.StopListen();
            _cancelHandler?.StopListen();
            // Cleared so a repeated StopListen does nothing more.
            _cancelHandler = null;
        }
    }
}
