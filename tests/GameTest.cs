using System;
using System.Globalization;
using System.IO;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;
using Zenritix.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the host afresh with the example's scenes, and keeps profiles and documents in a
    /// temporary folder of its own.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Home = Path.Combine(Path.GetTempPath(), "zenritix-tests", Guid.NewGuid().ToString("N"));
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

        protected GameTest()
        {
            Host.Reset();
            Program.UseHome(Home);
            Host.DebugBuild = false;
            Time.timeScale = 1;
            Scenes.RegisterAll();
        }

        protected static ZenritixPlayerProfile Profile
        {
            get { return SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>(); }
        }

        /// <summary>
        /// Boots through the splash scene (the application-wide managers, a profile active), makes the
        /// player's profile active, then loads the scene.
        /// </summary>
        protected static void Start(string scene, string player = "Tester")
        {
            Load(Scenes.Splash);
            SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ZenritixPlayerProfile>(player);
            Load(scene);
        }

        /// <summary>
        /// Loads the scene and runs its first frames (Awake, OnEnable, Start).
        /// </summary>
        protected static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Host.Frame();
            Host.Frame();
        }

        protected static T Get<T>(string nameOrPath)
        {
            return Host.Find(nameOrPath).GetComponent<T>();
        }

        protected static void Click(string nameOrPath)
        {
            Host.Click(Host.Find(nameOrPath));
            Host.Frame();
        }

        public void Dispose()
        {
            Host.Reset();
            CultureInfo.CurrentCulture = _culture;
            if (Directory.Exists(Home))
            {
                Directory.Delete(Home, true);
            }
        }
    }
}
