/*
 * Fills the level label at Start with the localized prefix and the level number string, both read
 * from the level config, which must be a ZenritixLevelConfig for the casts to succeed.
 */
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class LevelNumberText : MonoBehaviour
    {
        [SerializeField]
        private Text _prefix;
        [SerializeField]
        private Text _number;

        private void Start()
        {
            _prefix.text = SceneSingleton<LocalizationManager>.Instance.GetString(((ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).LevelPrefixKey);
            _number.text = ((ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).LevelNum;
        }
    }
}
