/*
 * The one subtype a LocalizationEvent can carry, LocalizationComplete.
 */
namespace Belmera.Common.Localization
{
    public enum LocalizationEventType
    {
        LocalizationComplete
    }
}
