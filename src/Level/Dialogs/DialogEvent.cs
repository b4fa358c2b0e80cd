/*
 * An event with a DialogEventType subtype and a plain integer as its target.
 */
using Belmera.Common.Events;

namespace Zenritix.Level.Dialogs {
    public class DialogEvent : BaseEvent<DialogEventType, int> {
        public DialogEvent(DialogEventType subtype, int target) {
            Target = target;
            EventSubtype = subtype;
        }

    }
}
