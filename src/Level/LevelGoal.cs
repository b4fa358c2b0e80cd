/*
 * Serializable win condition that adds a localization key for its goal text, which LevelGoalUI
 * reads to label the goal.
 */
using Belmera.Common.Localization;
using Belmera.Game.Level;
using System;
using UnityEngine;

namespace Zenritix.Level
{
    [Serializable]
    public class LevelGoal : CancelableLevelCondition
    {
        [SerializeField]
        [LocalizationKey]
        private string _goalDescription;

        public string GoalDescription
        {
            get
            {
                return _goalDescription;
            }
        }
    }
}
