/*
 * A single level briefing event subtype, Close, with value 0.
 */
namespace Zenritix.UI
{
    public enum LevelBriefingEventType
    {
        Close
    }
}
