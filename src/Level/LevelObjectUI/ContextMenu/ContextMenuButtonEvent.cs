/*
 * Event carrying a context menu button and a subtype such as ShowAvailable or ShowUnavailable,
 * raised by ContextMenuButton.Show.
 */
using Belmera.Common.Events;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    public class ContextMenuButtonEvent : BaseEvent<ContextMenuButtonEventType, ContextMenuButton>
    {
        public ContextMenuButtonEvent(ContextMenuButtonEventType subtype, ContextMenuButton target)
        {
            Target = target;
            EventSubtype = subtype;
        }
    }
}
