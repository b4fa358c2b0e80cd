/*
 * A single level unlock event subtype, Unlocked, with value 0.
 */
namespace Zenritix.UI.Map
{
    public enum LevelUnlockEventType
    {
        Unlocked
    }
}
