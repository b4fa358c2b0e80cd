using Belmera.Common.Events;

namespace Zenritix.UI.Shop
{
    /// <summary>
    /// Shop notification carrying only its subtype; listeners re-read state from the profile.
    /// </summary>
    public class ShopEvent : BaseEvent<ShopEventType, UnityEngine.Object>
    {
        public ShopEvent( ShopEventType shopEventType )
        {
            EventSubtype = shopEventType;
        }
    }
}
