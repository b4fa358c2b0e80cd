using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using UnityEngine;
using UnityEngine.Hosting;
using Zenritix.Level.GameCursor;
using Zenritix.UI;

namespace Example
{
    /// <summary>
    /// The first scene: the application-wide managers, and the splash logos that lead to the main menu.
    /// </summary>
    public static class SplashScene
    {
        /// <summary>
        /// The main theme: the music the AudioManager starts with and the one Soundtracks brings back.
        /// </summary>
        public static readonly AudioClip MainTheme = Kit.Clip("MainTheme");

        /// <summary>
        /// The application-wide managers, then the splash (it makes a profile active), then what reads the
        /// profile as it wakes: the cursor manager; last the loading screen.
        /// </summary>
        public static void Build()
        {
            Kit.Add<EventManager>(Kit.Obj("EventManager"));
            Kit.Add<ProfileManager>(Kit.Obj("ProfileManager"));
            Kit.Add<AudioManager>(Kit.Obj("AudioManager"), "_music", MainTheme);
            Kit.Add<LocalizationManager>(Kit.Obj("LocalizationManager"));
            Kit.Add<SceneSwitcher>(Kit.Obj("SceneSwitcher"), "_defaultScene", Kit.Scene(Scenes.Map));

            GameObject splash = Kit.Ui("Splash", null, 800, 600);
            UnityEngine.UI.Image logo = Kit.Image("Logo", splash.transform);
            logo.color = new Color(1, 1, 1, 0);
            Kit.Add<Splash>(splash, "_mainScene", Kit.Scene(Scenes.Main), "_logo", logo);

            Kit.Add<CursorManager>(Kit.Obj("CursorManager"),
                "_normalCursor", Cursor("NormalCursor"), "_activeCursor", Cursor("ActiveCursor"),
                "_questResourceCursor", Cursor("QuestResourceCursor"), "_workshopCursor", Cursor("WorkshopCursor"),
                "_distractorCursor", Cursor("DistractorCursor"),
                "_questResourceTasks", new[] { LevelScene.GatherCorn },
                "_workshopTasks", new[] { LevelScene.BuildFarm, LevelScene.BuildFence, LevelScene.BuildMill },
                "_distractorTasks", new[] { LevelScene.PlayRadio });

            GameObject preloader = Kit.Ui("Preloader", null, 800, 600);
            GameObject insects = Kit.Ui("Insects", preloader.transform);
            Kit.Add<Preloader>(preloader,
                "_progress", Kit.Image("Progress", preloader.transform, Kit.Sprite("ProgressBar")),
                "_insectContainer", insects.transform,
                "_insects", new[] { Insect("Ladybird"), Insect("Beetle") });
        }

        private static Texture2D Cursor(string name)
        {
            return new Texture2D(32, 32) { name = name };
        }

        private static GameObject Insect(string name)
        {
            return Host.MakePrefab(Kit.Image(name, null, Kit.Sprite(name)).gameObject);
        }
    }
}
