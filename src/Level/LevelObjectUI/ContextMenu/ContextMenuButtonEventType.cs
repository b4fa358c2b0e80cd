/*
 * Context menu button subtypes ShowAvailable and ShowUnavailable, numbered 0, 1.
 */
namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    public enum ContextMenuButtonEventType
    {
        ShowAvailable,
        ShowUnavailable
    }
}
