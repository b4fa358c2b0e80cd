/*
 * Drives the level map screen. Start wires every level button's click to selection and preselects
 * the last unlocked non-bonus level. It plays the opening comics while that level is still the
 * first one, and it shows a one-time shop tutorial. PlayLevel loads whichever scene was last
 * selected, and in debug builds OnGUI offers a button that completes the next level.
 */
using System.Collections.Generic;
using Zenritix.Level;
using Zenritix.UI.Main;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Map
{
    public class Map : MonoBehaviour
    {
        [SerializeField]
        private List<LevelButton> _levelButtons;

		[SerializeField]
		private Image _selectedLevelImage;
		
		[SerializeField]
	    private GameObject _shopTutorial;

        [SerializeField]
        private ComicsFrame[] _startComicsFrames;
        
        [SerializeField]
        private Comics _comics;

        private string _selectedLevel;

        public void PlayLevel()
        {
            SceneSwitcher.Instance.SwitchScene(_selectedLevel);
        }
        
        private void Start()
        {
            // Sets the active profile again, by the current profile's own player name, before any
            // level state is read.
            ProfileManager.Instance.SetActiveProfile<ZenritixPlayerProfile>(ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().PlayerName);
            
            var lastUnlockedButton = _levelButtons[0];
            
            foreach (var levelButton in _levelButtons)
            {
                levelButton.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnLevelSelected(levelButton);
                });

                // Buttons are walked in list order, so the last active one whose object name lacks
                // "Bonus" wins; if none qualify, the first button stays chosen.
                if (levelButton.IsActive() && !levelButton.name.Contains("Bonus"))
                {
                    lastUnlockedButton = levelButton;
                }
            }

            OnLevelSelected(lastUnlockedButton);

            // When the first button is still the chosen one, the map treats this as a new start
            // and shows the start comics.
            if (lastUnlockedButton == _levelButtons[0])
            {
                _comics.Show(_startComicsFrames, () => { });
            }

			var playerProfile = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>();

			var shopTutorial1 = playerProfile.GetPersistentResourceCount("shop_tutorial1");
			
			// The tutorial needs 5 or more stars in the current mode. Its flag is a persistent
			// resource saved before the tutorial is activated, so it shows once per game mode.
			if (shopTutorial1 < float.Epsilon && playerProfile.TotalStarsCount > 4)
			{
				playerProfile.SavePersistentResourceCount("shop_tutorial1", 1);
				
				_shopTutorial.SetActive(true);
			}
        }

        private void OnLevelSelected(LevelButton levelButton)
        {
            // Inactive buttons are ignored, so _selectedLevel keeps its previous value.
            if (!levelButton.Active)
            {
                return;
            }
            
            _selectedLevelImage.transform.position = levelButton.transform.position;
            _selectedLevel = levelButton.LevelScene;
        }
        
        private void OnGUI()
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            
            if (!GUILayout.Button("Unlock next level"))
            {
                return;
            }

            // Marks the first incomplete level in list order as complete, then dispatches
            // LevelUnlockEvent so every LevelCheck refreshes; each click unlocks one level.
            foreach (var levelButton in _levelButtons)
            {
                if (ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(levelButton.LevelScene.SceneName).Complete)
                {
                    continue;
                }

                ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(levelButton.LevelScene.SceneName).Complete =
                    true;

                EventManager.Instance.DispatchEvent(new LevelUnlockEvent(LevelUnlockEventType.Unlocked));

                break;
            }
        }
    }
}
