/*
 * Level settings asset holding localization keys and a number string for the level title and
 * briefing, plus star time limits, win and loss conditions, dialogs, tutorials, comics frames, a
 * selectors mask and the next scene. Star times pass through GetDifficultyTime, so they depend on
 * the active profile's game mode each time they are read. The typed lists are exposed to the base
 * LevelConfig as LevelCondition sequences.
 */
using System.Collections.Generic;
using UnityEngine;
using Belmera.Common.Game;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using Zenritix.Level.Dialogs;
using Zenritix.UI;
using UnityEngine.Assertions;

namespace Zenritix.Level
{
    [CreateAssetMenu(menuName = "Zenritix/LevelConfig")]
    public class ZenritixLevelConfig : LevelConfig
    {
        [SerializeField]
        [LocalizationKey]
        private string _levelPrefixKey;

        /// <summary>
        /// A plain string, not a localization key.
        /// </summary>
        [SerializeField]
        private string _levelNum;

        [SerializeField]
        [LocalizationKey]
        private string _levelNameKey;

        [SerializeField]
        [LocalizationKey]
        private string _levelBriefingKey;

        [SerializeField]
        private HeroDustColors _heroDustColors;

        /// <summary>
        /// The three star times are stored for the hardest mode; GetDifficultyTime adds time for
        /// easier modes.
        /// </summary>
        [SerializeField]
        private float _threeStarsTime;

        [SerializeField]
        private float _twoStarsTime;

        [SerializeField]
        private float _oneStarTime;

        /// <summary>
        /// Stored as LevelGoal but exposed through WinConditions as LevelCondition, so LevelGoal
        /// must be a LevelCondition type.
        /// </summary>
        [SerializeField]
        private List<LevelGoal> _winConditions;

        [SerializeField]
        private List<LevelCondition> _looseConditions;

        [SerializeField]
        private List<Dialog> _dialogs;

        /// <summary>
        /// TutorialUI takes a tutorial's event index from its position in this list, so reordering
        /// the list changes which TutorialTrigger assets match.
        /// </summary>
        [SerializeField]
        private List<Tutorial.Tutorial> _tutorials;
        
        [SerializeField]
        private Sprite _selectorsMask;

        [SerializeField]
        private ComicsFrame[] _startComicsFrames;

        [SerializeField]
        private ComicsFrame[] _endComicsFrames;

        [SerializeField]
        private Belmera.Utils.SceneField _nextScene;

        /// <summary>
        /// Returned as the whole CheatResourcesNames sequence, independent of the level's own
        /// resources.
        /// </summary>
        private readonly string[] _debugCheatResourcesNames =
        {
            "Food",
            "Garbage",
            "Thread",
            "Cheese",
            "Corn",
        };

        public string LevelPrefixKey
        {
            get
            {
                return _levelPrefixKey;
            }
        }

        public string LevelNum
        {
            get
            {
                return _levelNum;
            }
        }

        public string LevelNameKey
        {
            get
            {
                return _levelNameKey;
            }
        }

        public string LevelBriefingKey
        {
            get
            {
                return _levelBriefingKey;
            }
        }

        public float ThreeStarsTime
        {
            // Recomputed on each read, so the value changes if the active profile's game mode
            // changes.
            get { return GetDifficultyTime(_threeStarsTime); }
        }

        public float TwoStarsTime
        {
            get { return GetDifficultyTime(_twoStarsTime); }
        }

        public float OneStarTime
        {
            get { return GetDifficultyTime(_oneStarTime); }
        }

        public Sprite SelectorsMask
        {
            get { return _selectorsMask; }
        }

        public HeroDustColors HeroDustColors
        {
            get
            {
                return _heroDustColors;
            }
        }

        public ComicsFrame[] StartComicsFrames
        {
            get { return _startComicsFrames;}
        }

        public ComicsFrame[] EndComicsFrames
        {
            get { return _endComicsFrames; }
        }

        /// <summary>
        /// Always false for this config.
        /// </summary>
        public override bool ResourcesAreLimited
        {
            get
            {
                return false;
            }
        }

        public override IEnumerable<string> CheatResourcesNames
        {
            get
            {
                return _debugCheatResourcesNames;
            }
        }

        public override IEnumerable<LevelCondition> WinConditions
        {
            get
            {
                return _winConditions;
            }
        }

        public override IEnumerable<LevelCondition> LooseConditions
        {
            get
            {
                return _looseConditions;
            }
        }

        /// <summary>
        /// Dialog entries are exposed as LevelCondition, like the other condition lists.
        /// </summary>
        public override IEnumerable<LevelCondition> Dialogs
        {
            get
            {
                return _dialogs;
            }
        }

        public override IEnumerable<LevelCondition> Tutorials
        {
            get
            {
                return _tutorials;
            }
        }

        public Belmera.Utils.SceneField NextScene
        {
            get { return _nextScene; }
        }

        private float GetDifficultyTime(float hardTime)
        {
            // Needs an active ZenritixPlayerProfile every time a star time is read, since the result
            // depends on the current game mode.
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            
            // With a stored time of 120, Practice gives 180, Easy gives 150, and every other mode
            // gives 120.
            if (profile.GameMode == GameMode.Practice)
                return hardTime + 60.0f;

            if (profile.GameMode == GameMode.Easy)
                return hardTime + 30.0f;

            return hardTime;
        }
    }
}
