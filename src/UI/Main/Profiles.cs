/*
 * Profile management window. It shows one pre-placed row per profile name, up to the number of
 * rows; each row has a Toggle and a child Text holding the name. The active profile's row is
 * toggled on. Delete and change act on the selected row and then refresh the greeting label.
 */
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Profiles : Window
    {
        [SerializeField]
        private GameObject[] _playerStrings;

        [SerializeField]
        private Button _addPlayer;

        [SerializeField]
        private Button _deletePlayer;

        [SerializeField]
        private Button _changePlayer;

        [SerializeField]
        private ToggleGroup _toggleGroup;

        public override void Show()
        {
            base.Show();
            UpdateUI();
        }

        public void UpdateUI()
        {
            var names = SceneSingleton<ProfileManager>.Instance.GetProfileNames();
            
            // Add is disabled once every row is used. Delete is disabled when one profile remains,
            // so the last profile cannot be removed here.
            _addPlayer.interactable = names.Count < _playerStrings.Length;
            _deletePlayer.interactable = names.Count > 1;
            
            for (int i = 0; i < _playerStrings.Length; i++)
            {
                GameObject playerString = _playerStrings[i];
                
                if (i < names.Count)
                {
                    playerString.SetActive(true);
                    playerString.GetComponentInChildren<Text>().text = names[i];
                    playerString.GetComponent<Toggle>().isOn = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().PlayerName == names[i];
                }
                else
                {
                    // Hidden rows are toggled off before they are hidden, so DeleteSelectedPlayer,
                    // which scans every row, cannot pick one.
                    playerString.GetComponent<Toggle>().isOn = false;
                    playerString.SetActive(false);
                }
            }
        }

        public void DeleteSelectedPlayer()
        {
            // The first row whose toggle is on is deleted by the name in its text.
            foreach (GameObject playerString in _playerStrings)
            {
                if (playerString.GetComponent<Toggle>().isOn)
                {
                    SceneSingleton<ProfileManager>.Instance.DeleteProfile<ZenritixPlayerProfile>(playerString.GetComponentInChildren<Text>().text);
                    break;
                }
            }
            SceneSingleton<PlayerName>.Instance.UpdatePlayerName();

            UpdateUI();
        }

        public void ChangeSelectedPlayer()
        {
            // Only the first active toggle is used. With none active, the profile stays the same
            // but the label is still refreshed; the list is not redrawn.
            foreach (Toggle toggle in _toggleGroup.ActiveToggles())
            {
                SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ZenritixPlayerProfile>(toggle.GetComponentInChildren<Text>().text);
                break;
            }
            SceneSingleton<PlayerName>.Instance.UpdatePlayerName();
        }
    }
}
