/*
 * A singleton tooltip that shows a localized title, description and cost near a shop item and
 * keeps itself inside its parent rectangle. Its Init override deactivates it. Show fills the
 * texts, activates and moves the tooltip, then clamps its local position; Hide deactivates it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

using Belmera.Common.Localization;
using Belmera.Utils.Singleton;

namespace Zenritix.UI.Shop
{
    public class ShopTooltip : SceneSingleton<ShopTooltip>
    {
        #region Inspector
        [SerializeField]
        private Text _title;

        [SerializeField]
        private Text _description;

        [SerializeField]
        private Text _cost;
        #endregion

        protected override void Init()
        {
            gameObject.SetActive( false );
        }

        public void Show( Vector3 position, string title, string description, int cost )
        {
            _title.text = SceneSingleton<LocalizationManager>.Instance.GetString( title );
            _description.text = SceneSingleton<LocalizationManager>.Instance.GetString( description );
            // The cost number is also passed to the localization lookup as a key.
            _cost.text = SceneSingleton<LocalizationManager>.Instance.GetString( cost.ToString() );
            gameObject.SetActive( true );
            // Offsets the tooltip by one world unit on each axis from the given position before
            // clamping.
            gameObject.transform.position = position + Vector3.one;
            var thisRectTransform = transform as RectTransform;
            var parentRectTransform = transform.parent as RectTransform;
            var localPosition = thisRectTransform.localPosition;
            // These bounds keep this rect inside the parent, and the clamp below narrows them by
            // 100 units on each side. For example, a parent spanning -500..500 and a tooltip
            // spanning -50..50 give -450..450, clamped to -350..350.
            var minLocalPosition = parentRectTransform.rect.min - thisRectTransform.rect.min;
            var maxLocalPosition = parentRectTransform.rect.max - thisRectTransform.rect.max;
            localPosition.x = Mathf.Clamp( thisRectTransform.localPosition.x, minLocalPosition.x + 100, maxLocalPosition.x - 100 );
            localPosition.y = Mathf.Clamp( thisRectTransform.localPosition.y, minLocalPosition.y + 100, maxLocalPosition.y - 100 );
            thisRectTransform.localPosition = localPosition;
        }

        public void Hide()
        {
            gameObject.SetActive( false );
        }
    }
}
