/*
 * Represents one upgradeable shop item. Its purchase level is a persistent float count in the
 * active profile, keyed by the item resource's name. Unless it is gated behind an incomplete
 * level, Start takes a buy button from the prefab cache, wires its click, subscribes to ShopEvent
 * and calls UpdateItem. A click spends the current level's cost, raises the count by one and
 * dispatches UpgradeBought, which makes subscribed items, the star counter and the shop re-read
 * the profile. UpdateItem shows the visuals for the owned level, hides the button once every level
 * is bought and keeps the tooltip in step with the pointer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;

namespace Zenritix.UI.Shop
{
    public class ShopItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// One purchasable level. Index i holds the visuals shown once i+1 levels are owned, and
        /// the cost, title and description for buying level i+1.
        /// </summary>
        [Serializable]
        private class ShopItemDescription
        {
            public GameObject ItemGameObject
            {
                get { return _itemGameObject; }
            }

            public int Cost
            {
                get { return _cost; }
            }

            public string Title
            {
                get { return _title; }
            }

            public string Description
            {
                get { return _description; }
            }

            #region Inspector
            [SerializeField]
            private GameObject _itemGameObject;

            [SerializeField]
            private int _cost;

            /// <summary>
            /// Stored as localization keys, which ShopTooltip.Show resolves through
            /// LocalizationManager.
            /// </summary>
            [SerializeField, LocalizationKey]
            private string _title;

            [SerializeField, LocalizationKey]
            private string _description;
            #endregion
        }

        public bool FullUpgrade
        {
            get
            {
                var count = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetPersistentResourceCount( _itemResource.name );
                // The count is floored, so with three descriptions 2.0 gives false and 3.0 gives
                // true; counts beyond the list length also count as full.
                return Mathf.FloorToInt( count ) >= _descriptions.Count;
            }
        }

        #region Inspector
        [SerializeField]
        private GameObject _buyButtonPrefab;

        [SerializeField]
        private GameObject _effectPrefab;

        /// <summary>
        /// Local position used for both the buy button and the purchase effect.
        /// </summary>
        [SerializeField, DraggablePoint( true, 0.1f )]
        private Vector3 _buyButtonPosition;

        [SerializeField]
        private Resource _itemResource;

        [SerializeField]
        private List<ShopItemDescription> _descriptions;

        [SerializeField]
        private GameObject _initialItemGameObject;

        [SerializeField]
        private AudioData _sound;

        /// <summary>
        /// When its scene name is set, the item stays inert until that level's result is complete.
        /// </summary>
        [SerializeField]
        private SceneField _activeAfterLevel;
        #endregion

        #region Private members
        private Button _buyButton;
        private ShopItemDescription _currentDescription;
        private bool _pointerOver;
        #endregion

        #region MonoBehaviour
        private void Start()
        {
            if ( !String.IsNullOrEmpty( _activeAfterLevel.SceneName ) )
            {
                if ( !SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult( _activeAfterLevel.SceneName ).Complete )
                {
                    // The early return skips button setup and the subscription, so the item never
                    // updates. _currentDescription stays null, so hovering shows no tooltip.
                    return;
                }
            }
            _buyButton = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab( _buyButtonPrefab.GetComponent<CachablePrefab>(), transform ).GetComponent<Button>();
            _buyButton.transform.localPosition = _buyButtonPosition;
            _buyButton.onClick.AddListener( OnClick );
            SceneSingleton<EventManager>.Instance.AddEventListener<ShopEvent>( OnShopEvent );
            UpdateItem();
        }

        private void OnDestroy()
        {
            var eventManager = SceneSingleton<EventManager>.Instance;
            if ( eventManager == null )
            {
                return;
            }
            eventManager.RemoveEventListener<ShopEvent>( OnShopEvent );
        }
        #endregion

        #region Event Handlers
        private void OnShopEvent( ShopEvent shopEvent )
        {
            UpdateItem();
        }
        #endregion

        #region Private methods
        private void UpdateItem()
        {
            var count = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetPersistentResourceCount( _itemResource.name );
            if ( _initialItemGameObject != null )
            {
                // The starting visual shows only while floor(count) is 0, meaning no level is
                // owned.
                _initialItemGameObject.SetActive( Mathf.FloorToInt( count ) == 0 );
            }
            // Only the object for the highest owned level is activated here; lower levels' objects
            // are left as they are. For example, count 2 activates _descriptions[1].
            if ( count > Single.Epsilon )
            {
                _descriptions[Mathf.FloorToInt( count ) - 1].ItemGameObject.SetActive( true );
            }
            // With three descriptions, counts 0 to 2 show the button and 3 hides it.
            _buyButton.gameObject.SetActive( Mathf.FloorToInt( count ) < _descriptions.Count );
            // Indexing by floor(count) is in range here because the button is active only while
            // floor(count) is below the list length.
            if ( _buyButton.gameObject.activeInHierarchy )
            {
                _currentDescription = _descriptions[Mathf.FloorToInt( count )];
                // The button is affordable when the cost is at most the stars left (total minus
                // consumed). For example, cost 5 with 12 total and 8 spent leaves 4, so the button
                // is disabled.
                _buyButton.interactable = _currentDescription.Cost <=
                    SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().TotalStarsCount -
                    SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().StarsConsumed;
            }
            // An open tooltip is refreshed after a purchase. Once the last level is bought,
            // _currentDescription still points at the last description.
            if ( _pointerOver )
            {
                if ( _currentDescription != null )
                {
                    SceneSingleton<ShopTooltip>.Instance.Show( transform.position, _currentDescription.Title, _currentDescription.Description, _currentDescription.Cost );
                }
                else
                {
                    SceneSingleton<ShopTooltip>.Instance.Hide();
                }
            }
        }
        #endregion

        #region IPointerEnterHandler, IPointerExitHandler
        public void OnPointerEnter( PointerEventData eventData )
        {
            _pointerOver = true;
            // _currentDescription is null until UpdateItem has picked a level; in that case no
            // tooltip appears.
            if ( _currentDescription != null )
            {
                SceneSingleton<ShopTooltip>.Instance.Show( transform.position, _currentDescription.Title, _currentDescription.Description, _currentDescription.Cost );
            }
        }

        public void OnPointerExit( PointerEventData eventData )
        {
            _pointerOver = false;
            // Hide always runs, so leaving any item closes the shared tooltip.
            SceneSingleton<ShopTooltip>.Instance.Hide();
        }
        #endregion

        #region Click
        public void OnClick()
        {
            // Repeats the visibility and affordability checks, so a call while the button is
            // hidden or disabled spends nothing.
            if ( !_buyButton.gameObject.activeInHierarchy || !_buyButton.interactable )
            {
                return;
            }
            SceneSingleton<AudioManager>.Instance.PlaySound( null, _sound );
            // Stars are spent and the count is saved before the dispatch, so every handler reads
            // the updated profile.
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().ConsumeStars( _currentDescription.Cost );
            SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().SavePersistentResourceCount( _itemResource.name, SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetPersistentResourceCount( _itemResource.name ) + 1f );
            SceneSingleton<EventManager>.Instance.DispatchEvent( new ShopEvent( ShopEventType.UpgradeBought ) );
            var effect = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab( _effectPrefab.GetComponent<CachablePrefab>(), transform ).GetComponent<Animator>();
            effect.transform.localPosition = _buyButtonPosition;
            effect.Play( "EffectOn" );
        }
        #endregion
    }
}
