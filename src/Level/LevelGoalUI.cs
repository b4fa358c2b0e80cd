/*
 * Shows one level goal. Assigning LevelCondition sets the localized description, syncs the
 * animator's GoalComplete flag and starts listening for condition events. Each later event for
 * this goal updates the flag again, and plays a sound if the goal is complete at that moment.
 */
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class LevelGoalUI : MonoBehaviour
    {
        [SerializeField]
        private Text _description;
        [SerializeField]
        private AudioData _completeSound;

        public LevelCondition LevelCondition
        {
            set
            {
                _levelCondition = value;
                // The assigned condition must be a LevelGoal, or the cast throws
                // InvalidCastException.
                _description.text = SceneSingleton<LocalizationManager>.Instance.GetString(((LevelGoal)_levelCondition).GoalDescription);
                UpdateGoal();
                SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            }
        }

        private LevelCondition _levelCondition;
        private Animator _animator;

        private void Awake()
        {
            // Awake must run before the setter, since UpdateGoal uses this animator.
            _animator = GetComponent<Animator>();
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
        }

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            if (levelConditionEvent.Target != _levelCondition)
            {
                return;
            }
            if (_levelCondition.IsComplete)
            {
                // Plays on every event for this goal that arrives while it is complete, not only
                // on the first one.
                SceneSingleton<AudioManager>.Instance?.PlaySound(null, _completeSound);
            }
            UpdateGoal();
        }

        private void UpdateGoal()
        {
            _animator.SetBool("GoalComplete", _levelCondition.IsComplete);
        }
    }
}
