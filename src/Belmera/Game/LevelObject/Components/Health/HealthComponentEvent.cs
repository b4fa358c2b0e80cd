/*
 * Event sent after a click lowers a health component's health; the target is that component, and
 * Damaged is its only subtype.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.Health
{
    public enum HealthComponentEventType
    {
        Damaged
    }

    public class HealthComponentEvent : BaseEvent<HealthComponentEventType, HealthComponent>
    {
        public HealthComponentEvent(HealthComponentEventType eventSubtype, HealthComponent target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
