/*
 * Window for naming a player. It opens itself in Awake when the active profile has no name. OK is
 * enabled only for a non-empty name that no profile already uses, and Cancel only once the active
 * profile has a name. CreatePlayer either renames the unnamed active profile or calls
 * SetActiveProfile with the new name. It then saves a tutorial resource under each of the three
 * game modes, refreshes the greeting label, and opens the difficulty window.
 */
using System.Linq;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class NewPlayerWindow : Window
    {
        [SerializeField]
        private InputField _inputField;

        [SerializeField]
        private Button _cancelButton;

        [SerializeField]
        private Button _okButton;
        
        [SerializeField]
        private Window _difficultWIndow;

        private void Awake()
        {
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            if (string.IsNullOrEmpty(profile.PlayerName))
            {
                Show();
            }
        }

        public override void Show()
        {
            base.Show();

            UpdateButtons();

            _inputField.text = string.Empty;
        }

        public void OnInputChange()
        {
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            _cancelButton.interactable = !string.IsNullOrEmpty(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().PlayerName); 
            // Both conditions are rechecked on every input change through OnInputChange.
            _okButton.interactable = !string.IsNullOrEmpty(_inputField.text) && !SceneSingleton<ProfileManager>.Instance.GetProfileNames().Contains(_inputField.text);
        }

        public void CreatePlayer()
        {
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            // An unnamed active profile is reused by renaming it; otherwise the new name is made
            // active.
            if (string.IsNullOrEmpty(profile.PlayerName))
            {
                SceneSingleton<ProfileManager>.Instance.RenameActiveProfile(_inputField.text);
            }
            else
            {
                SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ZenritixPlayerProfile>(_inputField.text);
            }
            
            ZenritixPlayerProfile newProfile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            // The same tutorial count is saved once after setting each mode. Normal is set last,
            // so it remains the profile's mode.
            newProfile.GameMode = (int)ZenritixGameMode.Easy;
            newProfile.SavePersistentResourceCount("tutorial", 1);

            newProfile.GameMode = (int) ZenritixGameMode.Hard;
            newProfile.SavePersistentResourceCount("tutorial", 1);

            newProfile.GameMode = (int) ZenritixGameMode.Normal;
            newProfile.SavePersistentResourceCount("tutorial", 1);
            
            SceneSingleton<PlayerName>.Instance.UpdatePlayerName();
            
            Close();
            _difficultWIndow.Show();
        }
    }
}
