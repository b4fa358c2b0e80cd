/*
 * Dispatched from a level object's OnTriggerEnter with the object itself as target; the other
 * collider is not passed on.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject
{
    public enum LevelObjectEventType
    {
        TriggerEnter
    }

    /// <summary>
    /// A level object entered a trigger.
    /// </summary>
    public class LevelObjectEvent : BaseEvent<LevelObjectEventType, LevelObject>
    {
        public LevelObjectEvent(LevelObjectEventType eventSubtype, LevelObject target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
