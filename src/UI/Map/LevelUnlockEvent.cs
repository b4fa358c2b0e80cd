/*
 * An event carrying a LevelUnlockEventType subtype; LevelCheck listeners recheck their lock state
 * when it arrives.
 */
using Belmera.Common.Events;

namespace Zenritix.UI.Map
{
    public class LevelUnlockEvent : BaseEvent<LevelUnlockEventType, string>
    {
        public LevelUnlockEvent(LevelUnlockEventType levelUnlockEventType)
        {
            EventSubtype = levelUnlockEventType;
        }
    }
}
