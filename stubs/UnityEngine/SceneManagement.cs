// Stand-in for Unity's SceneManager: loads the scenes registered with Host.RegisterScene, only what this project calls.
using UnityEngine.Hosting;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Runtime.RequestLoad(sceneName, null);

        /// <summary>Progress grows over a few frames, then the scene is swapped and isDone becomes true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Runtime.RequestLoad(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Runtime.sceneName };
    }
}
