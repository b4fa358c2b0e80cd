using Belmera.Common.Events;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Tells listeners that localized content is ready; it has no target.
    /// </summary>
    public class LocalizationEvent : BaseEvent<LocalizationEventType, object>
    {
        public LocalizationEvent(LocalizationEventType eventSubtype)
        {
            EventSubtype = eventSubtype;
        }
    }
}
