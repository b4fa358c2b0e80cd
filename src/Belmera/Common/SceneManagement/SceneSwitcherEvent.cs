using Belmera.Common.Events;

namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// A step of a scene switch; the target is the name of the scene being loaded.
    /// </summary>
    public class SceneSwitcherEvent : BaseEvent<SceneSwitcherEventType, string>
    {
        public SceneSwitcherEvent(SceneSwitcherEventType eventSubtype, string sceneName, float progress = 0f)
        {
            EventSubtype = eventSubtype;
            Target = sceneName;
            Progress = progress;
        }

        /// <summary>
        /// The loading progress, 0 to 1, of a SceneLoadProgress event.
        /// </summary>
        public float Progress { get; private set; }
    }
}
