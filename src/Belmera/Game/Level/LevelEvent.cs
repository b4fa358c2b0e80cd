using Belmera.Common.Events;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Win is followed by End; Loosed is never followed by End.
    /// </summary>
    public enum LevelEventType
    {
        Win,
        Loosed,
        End
    }

    public class LevelEvent : BaseEvent<LevelEventType, Level>
    {
        public LevelEvent(LevelEventType eventSubtype, Level target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
