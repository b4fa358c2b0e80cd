/*
 * Event pairing a mouse-over or mouse-out subtype with the cursor button that raised it.
 */
using Belmera.Common.Events;

namespace Zenritix.Level.GameCursor
{
    public class CursorButtonEvent : BaseEvent<CursorButtonEventType, CursorButton>
    {
        public CursorButtonEvent(CursorButtonEventType subtype, CursorButton target)
        {
            Target = target;
            EventSubtype = subtype;
        }
    }
}
