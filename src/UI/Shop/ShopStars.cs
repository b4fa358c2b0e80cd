/*
 * Shows the active profile's spendable stars (total minus consumed) in the Text component on the
 * same object. It fills the field at Start and again on each ShopEvent, so purchases and the debug
 * star grant in Shop keep it current.
 */
using UnityEngine;
using UnityEngine.UI;

using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;

namespace Zenritix.UI.Shop
{
    public class ShopStars : MonoBehaviour
    {
        #region Private members
        private Text _starsField;
        #endregion

        #region MonoBehaviour
        private void Start()
        {
            // _starsField must be assigned before the first UpdateStars call, because UpdateStars
            // writes to it.
            _starsField = GetComponent<Text>();
            UpdateStars();
            SceneSingleton<EventManager>.Instance.AddEventListener<ShopEvent>( OnShopEvent );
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
            UpdateStars();
        }
        #endregion

        #region Private methods
        private void UpdateStars()
        {
            _starsField.text = ( SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().TotalStarsCount -
                SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().StarsConsumed ).ToString();
        }
        #endregion
    }
}
