/*
 * Walkthrough window listing levels. A level unlocks when it has no prerequisite scene or when
 * that scene is complete in the active profile. On show, locked toggles are disabled, all toggles
 * are cleared, and the last unlocked one is selected. ShowSelectedLevel then shows the first
 * toggled level's screenshot and localized description, or blanks the panel.
 */
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Walkthrough : Window
    {
        [SerializeField]
        private Image _levelImage;

        [SerializeField]
        private Text _levelDescription;

        [SerializeField]
        private WalkthroughLevel[] _walkthroughLevels;

        public override void Show()
        {
            base.Show();

            UpdateToggles();
            ShowSelectedLevel();
        }

        private void UpdateToggles()
        {
            WalkthroughLevel lastSelected = null;
            foreach (WalkthroughLevel level in _walkthroughLevels)
            {
                // An empty prerequisite scene name makes the level always available.
                if (string.IsNullOrEmpty(level.ActivateAfterLevel.SceneName) ||
                    SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>()
                        .GetLevelResult(level.ActivateAfterLevel.SceneName).Complete)
                {
                    level.Toggle.interactable = true;
                    lastSelected = level;
                }
                else
                {
                    level.Toggle.interactable = false;
                }

                level.Toggle.isOn = false;
            }
            
            if (lastSelected != null)
            {
                // The last unlocked level in array order is selected, which is normally the
                // furthest one reached.
                lastSelected.Toggle.isOn = true;
            }
        }

        public void ShowSelectedLevel()
        {
            // The panel is cleared first, so with no toggle on, the image is transparent and the
            // text empty.
            _levelImage.sprite = null;
            _levelImage.color = Color.clear;
            _levelDescription.text = string.Empty;

            foreach (WalkthroughLevel level in _walkthroughLevels)
            {
                if (!level.Toggle.isOn)
                {
                    continue;
                }
                
                _levelImage.sprite = level.Screenshot;
                _levelImage.color = Color.white;
                _levelDescription.text = SceneSingleton<LocalizationManager>.Instance.GetString(level.Description);
                // Literal backslash-n sequences in the localized description become line breaks.
                _levelDescription.text = _levelDescription.text.Replace("\\n", "\n");
                
                return;
            }
        }
    }
}
