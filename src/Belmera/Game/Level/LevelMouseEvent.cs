using Belmera.Common.Events;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// Three values, each under two names.
    /// </summary>
    public enum LevelMouseEventType
    {
        MouseOver,
        MouseOut,
        MouseLeftButton,
        DrawOverObject = MouseOver,
        MouseLeave = MouseOut,
        Clicked = MouseLeftButton
    }

    /// <summary>
    /// Mouse over, out of or clicking a level object, or (target the Level) a click on the level ground.
    /// </summary>
    public class LevelMouseEvent : BaseEvent<LevelMouseEventType, MonoBehaviour>
    {
        public LevelMouseEvent(LevelMouseEventType eventSubtype, MonoBehaviour target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
