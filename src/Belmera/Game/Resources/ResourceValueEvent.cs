using Belmera.Common.Events;

namespace Belmera.Game.Resources
{
    public enum ResourceValueEventType
    {
        ResourceValueChanged
    }

    /// <summary>
    /// A level resource changed; the target holds its new count.
    /// </summary>
    public class ResourceValueEvent : BaseEvent<ResourceValueEventType, ResourceValue>
    {
        public ResourceValueEvent(ResourceValueEventType eventSubtype, ResourceValue target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
