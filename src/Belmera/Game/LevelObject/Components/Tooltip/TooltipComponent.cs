using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Tooltip
{
    /// <summary>
    /// The tooltip of a level object, per state.
    /// </summary>
    public class TooltipComponent : MonoBehaviour
    {
        [SerializeField]
        private List<TooltipState> _states = new List<TooltipState>();

        /// <summary>
        /// The entry for the object's current state, or null.
        /// </summary>
        public TooltipState GetCurrentState()
        {
            string stateName = GetComponent<LevelObject>().CurrentStateName;
            return _states.Find(state => state.StateName == stateName);
        }
    }
}
