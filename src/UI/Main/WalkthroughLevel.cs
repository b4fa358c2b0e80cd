/*
 * Represents one selectable level entry. It exposes its serialized level config, screenshot,
 * description key and gating scene to other code. On Awake it caches its Toggle and writes a label
 * into its child Text.
 */
using Zenritix.Level;
using Belmera.Common.Localization;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class WalkthroughLevel : MonoBehaviour
    {
        [SerializeField]
        private ZenritixLevelConfig _levelConfig;
        [SerializeField]
        private SceneField _activateAfterLevel;
        
        [SerializeField]
        private Sprite _screenshot;
        
        [SerializeField, LocalizationKey]
        private string _description;
        
        private Toggle _toggle;

        public ZenritixLevelConfig LevelConfig
        {
            get { return _levelConfig; }
        }

        public Sprite Screenshot
        {
            get { return _screenshot; }
        }

        public string Description
        {
            get { return _description; }
        }

        public Toggle Toggle
        {
            get { return _toggle; }
        }

        public SceneField ActivateAfterLevel
        {
            get { return _activateAfterLevel; }
        }

        private void Awake()
        {
            _toggle = GetComponent<Toggle>();
            // The label is the localized prefix string, a space, then the level number; a prefix
            // that resolves to "Level" with LevelNum 3 gives "Level 3". This needs _levelConfig
            // assigned and a Text somewhere under this object.
            GetComponentInChildren<Text>().text = LocalizationManager.Instance.GetString(_levelConfig.LevelPrefixKey) + " " + _levelConfig.LevelNum;
        }
    }
}
