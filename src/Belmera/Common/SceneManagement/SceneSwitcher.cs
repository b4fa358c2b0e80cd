using System.Collections;
using Belmera.Common.Events;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Belmera.Common.SceneManagement
{
    /// <summary>
    /// Loads scenes asynchronously, announcing the switch with SceneSwitcherEvents: SwitchStart, then
    /// SceneLoadProgress each frame while loading, then SceneUnload once the new scene is in.
    /// </summary>
    public class SceneSwitcher : ApplicationSingleton<SceneSwitcher>
    {
        /// <summary>
        /// The scene loaded when SwitchScene gets no name.
        /// </summary>
        [SerializeField]
        private SceneField _defaultScene;

        /// <summary>
        /// Switches to the named scene, or to the default scene for a null or empty name.
        /// </summary>
        public void SwitchScene(string sceneName)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                sceneName = _defaultScene;
            }
            SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.SwitchStart, sceneName));
            StartCoroutine(LoadScene(sceneName));
        }

        private IEnumerator LoadScene(string sceneName)
        {
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
            while (!operation.isDone)
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.SceneLoadProgress, sceneName, operation.progress));
                yield return null;
            }
            SceneSingleton<EventManager>.Instance.DispatchEvent(new SceneSwitcherEvent(SceneSwitcherEventType.SceneUnload, sceneName));
        }
    }
}
