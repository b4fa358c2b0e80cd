/*
 * Tutorial event subtypes Show and Hide, numbered 0 and 1.
 */
namespace Zenritix.Level.Tutorial
{
    public enum TutorialEventType
    {
        Show,
        Hide
    }
}
