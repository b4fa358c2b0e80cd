/*
 * Cursor event subtypes MouseOver and MouseOut, numbered 0 and 1.
 */
namespace Zenritix.Level.GameCursor
{
    public enum CursorButtonEventType
    {
        MouseOver,
        MouseOut
    }
}
