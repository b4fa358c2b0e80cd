/*
 * A window that prepares the level briefing at Start. If the level config has start comic frames,
 * it plays them and shows the briefing when they close. Otherwise it shows the briefing directly.
 * ShowBriefing blocks level mouse input, adds one pooled goal entry per win condition, fills in
 * the level number, name and description from localization keys, and opens the window. Close
 * restores mouse input and dispatches a close LevelBriefingEvent, which LevelBriefingTrigger
 * accepts for every event.
 */
using Zenritix.Level;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI {
    public class LevelBriefing : Window {
        [SerializeField] private GameObject _briefingGoal;
        [SerializeField] private Text _levelNumber;
        [SerializeField] private Text _levelName;
        [SerializeField] private Text _description;
        [SerializeField] private RectTransform _goalsContainer;
        [SerializeField] private Comics _comics;

        private CachablePrefab _briefingGoalCachable;

        private void Start() {
            // This direct cast throws if the level config is not a ZenritixLevelConfig. The later
            // lookup uses as and would give null.
            ZenritixLevelConfig levelConfig = (ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
            if(levelConfig.StartComicsFrames.Length > 0) {
                _comics.Show(levelConfig.StartComicsFrames, ShowBriefing);
            } else {
                ShowBriefing();
            }
            
        }

        private void ShowBriefing() {
            // Mouse input to the level stays ignored until Close resets it.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = true;

            _briefingGoalCachable = _briefingGoal.GetComponent<CachablePrefab>();
            foreach(LevelCondition condition in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.WinConditions) {
                GameObject goalInstance = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(_briefingGoalCachable);
                // Each win condition must be a LevelGoal, because BriefingGoal casts it.
                goalInstance.GetComponent<BriefingGoal>().LevelCondition = condition;
                goalInstance.transform.SetParent(_goalsContainer, false);
            }
            ZenritixLevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as ZenritixLevelConfig;
            // Example: a localized prefix P with LevelNum 3 gives the text "P 3".
            _levelNumber.text = string.Format("{0} {1}", SceneSingleton<LocalizationManager>.Instance.GetString(levelConfig.LevelPrefixKey), levelConfig.LevelNum);
            _levelName.text = SceneSingleton<LocalizationManager>.Instance.GetString(levelConfig.LevelNameKey);

            _description.text = SceneSingleton<LocalizationManager>.Instance.GetString(levelConfig.LevelBriefingKey);

            Show();
        }

        public override void Close() {
            // The window closes first, and only then are input restored and the event dispatched.
            base.Close();
            SceneSingleton<Belmera.Game.Level.Level>.Instance.IgnoreMouse = false;
            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelBriefingEvent(LevelBriefingEventType.Close, this));
        }
    }
}
