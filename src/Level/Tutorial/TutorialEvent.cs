/*
 * Event for a tutorial hint being shown or hidden; Target holds the hint's index in the level's
 * tutorial list.
 */
using Belmera.Common.Events;

namespace Zenritix.Level.Tutorial
{
    public class TutorialEvent : BaseEvent<TutorialEventType, int>
    {
        public TutorialEvent(TutorialEventType subtype, int target)
        {
            Target = target;
            EventSubtype = subtype;
        }
    }
}
