/*
 * Scene singleton greeting label. Init caches the Text component and the localized greeting, then
 * UpdatePlayerName fills in the active player's name; other windows call it again after profile
 * changes.
 */
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class PlayerName : SceneSingleton<PlayerName>
    {
        [SerializeField, LocalizationKey]
        private string _helloTextKey;
        
        private string _helloText;
        private Text _text;

        /// <summary>
        /// _text must be set before UpdatePlayerName runs, which is why it is assigned first.
        /// </summary>
        protected override void Init()
        {
            _text = GetComponent<Text>();
            _helloText = SceneSingleton<LocalizationManager>.Instance.GetString(_helloTextKey);

            UpdatePlayerName();
        }

        public void UpdatePlayerName()
        {
            string playerName = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().PlayerName;
            // Every % in the greeting is replaced by the name. An empty name leaves the label
            // blank.
            _text.text = string.IsNullOrEmpty(playerName) ? string.Empty : _helloText.Replace("%", playerName);
        }
    }
}
