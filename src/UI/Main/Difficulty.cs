/*
 * Difficulty window. When shown, its three toggles mirror the active profile's game mode; Apply
 * writes the chosen mode back and closes.
 */
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Difficulty : Window
    {
        [SerializeField]
        private Toggle _easyTogggle;

        [SerializeField]
        private Toggle _normalTogggle;

        [SerializeField]
        private Toggle _hardTogggle;

        public override void Show()
        {
            base.Show();
            UpdateToggles();
        }

        private void UpdateToggles()
        {
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            // The mode is stored as an int, and each toggle is on only on an exact match, so an
            // unknown value leaves all three off.
            _easyTogggle.isOn = profile.GameMode == (int)ZenritixGameMode.Easy;
            _normalTogggle.isOn = profile.GameMode == (int)ZenritixGameMode.Normal;
            _hardTogggle.isOn = profile.GameMode == (int)ZenritixGameMode.Hard;
        }

        public void Apply()
        {
            // Checked in the order easy, normal, hard, and the first toggle that is on wins. With
            // none on, the mode is unchanged but the window still closes.
            if (_easyTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GameMode = (int)ZenritixGameMode.Easy;
            }
            else if (_normalTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GameMode = (int)ZenritixGameMode.Normal;
            }
            else if (_hardTogggle.isOn)
            {
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GameMode = (int)ZenritixGameMode.Hard;
            }
            
            Close();
        }
    }
}
