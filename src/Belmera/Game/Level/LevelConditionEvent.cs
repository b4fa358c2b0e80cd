using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    public enum LevelConditionEventType
    {
        Completed,
        Cancelled
    }

    /// <summary>
    /// A level condition became complete or was cancelled.
    /// </summary>
    public class LevelConditionEvent : BaseEvent<LevelConditionEventType, LevelCondition>
    {
        public LevelConditionEvent(LevelConditionEventType eventSubtype, LevelCondition target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
