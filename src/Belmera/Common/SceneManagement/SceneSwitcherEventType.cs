/*
 * The subtypes a SceneSwitcherEvent carries; ProfileManager saves on SwitchStart.
 */
namespace Belmera.Common.SceneManagement
{
    public enum SceneSwitcherEventType
    {
        SwitchStart,
        SceneUnload,
        SceneLoadProgress
    }
}
