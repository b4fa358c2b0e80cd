/*
 * Dialog event subtypes Show and Hide, numbered 0 and 1.
 */
namespace Zenritix.Level.Dialogs
{
    public enum DialogEventType
    {
        Show,
        Hide
    }
}
