/*
 * Sets up the level's bonuses once at Start. It checks each listed bonus against the active
 * profile's persistent resources and skips any bonus the player cannot afford. An affordable bonus
 * gets a cooldown button only if its type is Active and it has a normal sprite. When
 * OnlyForLooseBar is set, the loose bar must also be active in the hierarchy. Every other
 * affordable bonus is activated at once. BonusDescription holds the inspector settings for each
 * bonus.
 */
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI {
    public class OnLevelBonuses : MonoBehaviour {
		[SerializeField] private List<BonusDescription> _bonusDecriptions;

        [SerializeField] private GameObject _buttonPrefab;
        [SerializeField] private RectTransform _buttonsContainer;
        [SerializeField] private GameObject _looseBar;

        void Start() {
            foreach (var bonusDescription in _bonusDecriptions) {
                // The resource is looked up by its asset name. Example: if 2 are required and the
                // profile holds 1, the bonus is skipped. If it holds 2 or more, it goes on.
                if(!(SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>()
                    .GetPersistentResourceCount(bonusDescription.Resource.name) >= bonusDescription.ResourceCount)) {

                    continue;
                }

                // When OnlyForLooseBar is set and the loose bar is inactive, even an Active-type
                // bonus falls through to immediate activation.
                if(!bonusDescription.OnlyForLooseBar || _looseBar.activeInHierarchy) {
                    if(bonusDescription.Bonus.Type == Belmera.Game.Bonuses.BonusType.Active && bonusDescription.NormalSprite != null) {
                        BonusButton bonusButton = SceneSingleton<PrefabsCache>.Instance
                            .GetCachedInstanceForPrefab(_buttonPrefab.GetComponent<CachablePrefab>(), transform)
                            .GetComponent<BonusButton>();
                        // The button is taken from the pool under this object, then moved into the
                        // container, keeping its local layout values.
                        bonusButton.transform.SetParent(_buttonsContainer, false);
                        bonusButton.SetBonus(bonusDescription.Bonus, bonusDescription.Cooldown, bonusDescription.NormalSprite,
                                             bonusDescription.DisabledSprite, bonusDescription.HighlightSprite, bonusDescription.PressedSprite);
                        // Skips the immediate activation. The button calls Activate when the
                        // player clicks it after the cooldown.
                        continue;
                    }
                }
                
                bonusDescription.Bonus.Activate();
            }
        }

        [System.Serializable]
        private class BonusDescription {
            [SerializeField] private Belmera.Game.Bonuses.Bonus _bonus;
            [SerializeField] private Resource _resource;
            /// <summary>
            /// Minimum persistent amount of the resource the profile must hold for this bonus to be
            /// used.
            /// </summary>
            [SerializeField] private int _resourceCount;
            [SerializeField] private Sprite _normalSprite;
            [SerializeField] private Sprite _disabledSprite;
            [SerializeField] private Sprite _highlightSprite;
            [SerializeField] private Sprite _pressedSprite;
            /// <summary>
            /// Cooldown in seconds, passed to the button. It is used only when a button is created.
            /// </summary>
            [SerializeField] private float _cooldown;
            [SerializeField] private bool _onlyForLooseBar;

            public Belmera.Game.Bonuses.Bonus Bonus { get { return _bonus; } }
            public Resource Resource { get { return _resource; } }
            public int ResourceCount { get { return _resourceCount; } }
            public Sprite NormalSprite { get { return _normalSprite; } }
            public Sprite DisabledSprite { get { return _disabledSprite; } }
            public Sprite HighlightSprite { get { return _highlightSprite; } }
            public Sprite PressedSprite { get { return _pressedSprite; } }
            public float Cooldown { get { return _cooldown; } }
            public bool OnlyForLooseBar { get { return _onlyForLooseBar; } }
        }
    }
}
