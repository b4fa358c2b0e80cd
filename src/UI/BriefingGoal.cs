/*
 * Shows one briefing goal as a localized description. Assigning LevelCondition casts the value to
 * LevelGoal and looks up its GoalDescription key.
 */
using Zenritix.Level;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI {
    public class BriefingGoal : MonoBehaviour {
        [SerializeField] private Text _description;

        public LevelCondition LevelCondition {
            set {
                // The cast throws if the assigned condition is not a LevelGoal.
                _description.text = SceneSingleton<LocalizationManager>.Instance.GetString(((LevelGoal)value).GoalDescription);
            }
        }
    }
}
