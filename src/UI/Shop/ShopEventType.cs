/*
 * A single shop event subtype, UpgradeBought, with value 0.
 */
namespace Zenritix.UI.Shop
{
    public enum ShopEventType
    {
        UpgradeBought
    }
}
