/*
 * Drives the shop's tutorial popups and shop achievements from the active player profile. On Start
 * it subscribes to ShopEvent. The first time the profile has more than four total stars, it shows
 * the first tutorial panel and stores a persistent flag so the panel is not shown again. Each
 * ShopEvent shows the second tutorial once, then queues achievements 8, 9 and 10 when one is not
 * yet complete and its condition holds. In debug builds an on-screen button grants stars and
 * raises the same event.
 */
using System;
using UnityEngine;

using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;

namespace Zenritix.UI.Shop
{
    public class Shop : MonoBehaviour
    {
        #region Inspector
        [SerializeField]
        private ShopItem[] _shopItems;

        [SerializeField]
        private ShopItem _wollyItem;

        [SerializeField]
        private GameObject _shopTutorial1;

        [SerializeField]
        private GameObject _shopTutorial2;
        #endregion

        #region MonoBehaviour
        private void OnGUI()
        {
            if ( Debug.isDebugBuild )
            {
                if ( GUILayout.Button( "Add 100 stars" ) )
                {
                    // Adds 100 stars to a placeholder level's result, then dispatches
                    // UpgradeBought so every ShopEvent listener re-reads the profile.
                    var levelResult = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult( "FakeLevel" );
                    levelResult.StarsCount += 100;
                    SceneSingleton<EventManager>.Instance.DispatchEvent( new ShopEvent( ShopEventType.UpgradeBought ) );
                }
            }
        }

        private void Start()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<ShopEvent>( OnShopEvent );
            var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            // Persistent counts are floats, so a flag still at zero is tested as below
            // Single.Epsilon rather than equal to zero.
            if ( profile.GetPersistentResourceCount( "shop_tutorial2" ) < Single.Epsilon )
            {
                // With exactly 4 stars the tutorial waits, and the flag is written only when the
                // tutorial shows, so a later visit with 5 stars still triggers it.
                if ( profile.TotalStarsCount > 4 )
                {
                    profile.SavePersistentResourceCount( "shop_tutorial2", 1 );
                    _shopTutorial1.SetActive( true );
                }
            }
        }

        private void OnDestroy()
        {
            var eventManager = SceneSingleton<EventManager>.Instance;
            // With no event manager instance available there is nothing to unsubscribe from, and
            // the method returns early.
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
            var profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            if ( profile.GetPersistentResourceCount( "shop_tutorial3" ) < Single.Epsilon )
            {
                profile.SavePersistentResourceCount( "shop_tutorial3", 1 );
                _shopTutorial2.SetActive( true );
            }
            if ( !profile.IsAchievementComplete( "achievement_8_name" ) )
            {
                // Achievement 8 needs any stars to have been spent.
                if ( profile.StarsConsumed > 0 )
                {
                    SceneSingleton<NewAchievement>.Instance.ShowInQueue( "achievement_8" );
                }
            }
            if ( !profile.IsAchievementComplete( "achievement_9_name" ) )
            {
                if ( _wollyItem.FullUpgrade )
                {
                    SceneSingleton<NewAchievement>.Instance.ShowInQueue( "achievement_9" );
                }
            }
            if ( !profile.IsAchievementComplete( "achievement_10_name" ) )
            {
                // Starts true, so an empty _shopItems array counts as fully upgraded; any item
                // below its last level clears the flag.
                bool fullUpgrade = true;
                foreach ( var shopItem in _shopItems )
                {
                    if ( !shopItem.FullUpgrade )
                    {
                        fullUpgrade = false;
                    }
                }
                if ( fullUpgrade )
                {
                    SceneSingleton<NewAchievement>.Instance.ShowInQueue( "achievement_10" );
                }
            }
        }
        #endregion
    }
}
