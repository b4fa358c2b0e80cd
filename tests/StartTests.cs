/*
 * Covers startup and persistence: the splash logo sequence, the loading screen during a scene
 * switch, and profiles that keep separate data per game mode across Host.Reset. It also covers
 * naming rules for saved profiles, tween sample scenes and the editor's splash settings asset. The
 * restart tests save, call Host.Reset, then start again under the same name and check what was
 * read back from ProfilesPath.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Example;
using UnityEditor;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenritix.UI;

namespace Tests
{
    /// <summary>
    /// The splash scene, the loading screen, the profiles and the editor's splash settings.
    /// </summary>
    public class StartTests : GameTest
    {
        [Fact]
        public void SplashShowsEachLogoInTurnThenTheMainMenu()
        {
            // The config's 1.5 s reads the same where a comma is the decimal separator.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            Load(Scenes.Splash);
            Image logo = Get<Image>("Logo");
            // At 1 s the first logo is fully opaque at its 800 by 600 size.
            Host.Wait(1);
            Assert.Equal("Publisher", logo.sprite.texture.name);
            Assert.Equal(new Vector2(800, 600), logo.rectTransform.sizeDelta);
            Assert.Equal(1f, logo.color.a, 3);
            // At 4 s the second logo has replaced it with its own size.
            Host.Wait(3);
            Assert.Equal("Studio", logo.sprite.texture.name);
            Assert.Equal(new Vector2(2, 2), logo.rectTransform.sizeDelta);
            Host.Wait(2);
            // At 6 s the main menu is active with an empty player name, and profiles live under
            // the home .config folder.
            Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
            Assert.Equal("", Profile.PlayerName);
            Assert.StartsWith(Path.Combine(Home, ".config"), ProfileManager.ProfilesPath);
        }

        [Fact]
        public void LoadingScreenShowsAnInsectAndAGrowingBarUntilTheSceneIsIn()
        {
            Start(Scenes.Main);
            var events = new List<SceneSwitcherEventType>();
            EventManager.Instance.AddEventListener<SceneSwitcherEvent>(e => events.Add(e.EventSubtype));
            // A null target still switches scenes; from the main menu it loads the map.
            SceneSwitcher.Instance.SwitchScene(null);
            GameObject preloader = Host.Find("Preloader");
            Transform insects = Host.Find("Insects").transform;
            Image progress = Get<Image>("Progress");
            Assert.Equal(1, insects.childCount);
            var fills = new List<float>();
            // Records the bar fill each frame until the map is active.
            while (SceneManager.GetActiveScene().name != Scenes.Map)
            {
                Host.Frame();
                fills.Add(progress.fillAmount);
            }
            Host.Frame();
            // The fill never decreases, takes more than two distinct values and passes half before
            // the switch ends.
            Assert.Equal(fills.OrderBy(f => f), fills);
            Assert.True(fills.Distinct().Count() > 2 && fills[fills.Count - 1] > 0.5f);
            Assert.False(preloader.activeSelf);
            // Afterwards the preloader is hidden and its one insect removed, and the events run
            // from SwitchStart to SceneUnload.
            Assert.Equal(0, insects.childCount);
            Assert.Equal(SceneSwitcherEventType.SwitchStart, events[0]);
            Assert.Equal(SceneSwitcherEventType.SceneUnload, events[events.Count - 1]);
        }

        [Fact]
        public void ProfileKeepsEachGameModesDataAcrossARestart()
        {
            Start(Scenes.Main, "Ann");
            Profile.GameMode = (int)ZenritixGameMode.Easy;
            Profile.GetLevelResult(Scenes.Level).StarsCount = 3;
            // Easy mode gets 3 stars earned, 2 consumed, a gear and an achievement; Hard mode gets
            // only 1 star.
            Profile.ConsumeStars(2);
            Profile.SavePersistentResourceCount("Gear1", 1);
            Profile.CompleteAchievement("achievement_1_name");
            Profile.GameMode = (int)ZenritixGameMode.Hard;
            Profile.GetLevelResult(Scenes.Level).StarsCount = 1;

            Host.Reset();
            Start(Scenes.Main, "Ann");
            // The last mode is restored with only its own data: 1 star, nothing consumed, no gear
            // and no achievement.
            Assert.Equal((int)ZenritixGameMode.Hard, Profile.GameMode);
            Assert.Equal(1, Profile.TotalStarsCount);
            Assert.Equal(0, Profile.StarsConsumed);
            Assert.Equal(0, Profile.GetPersistentResourceCount("Gear1"));
            Assert.False(Profile.IsAchievementComplete("achievement_1_name"));
            // Switching back to Easy reads its saved values: 3 stars, 2 consumed, 1 gear and the
            // achievement.
            Profile.GameMode = (int)ZenritixGameMode.Easy;
            Assert.Equal(3, Profile.TotalStarsCount);
            Assert.Equal(2, Profile.StarsConsumed);
            Assert.Equal(1, Profile.GetPersistentResourceCount("Gear1"));
            Assert.True(Profile.IsAchievementComplete("achievement_1_name"));
        }

        [Fact]
        public void ProfilesAreSavedOnceNamedUnderAnyNameAndApplyTheirSettings()
        {
            Start(Scenes.Main, "");
            SceneSwitcher.Instance.SwitchScene(Scenes.Map);
            Host.Wait(0.5f);
            // An unnamed profile writes nothing, even across a scene switch.
            Assert.False(Directory.Exists(ProfileManager.ProfilesPath));
            ProfileManager.Instance.RenameActiveProfile("A/B: *C*");
            // The name keeps its slashes, colons and asterisks as given.
            Assert.Equal(new[] { "A/B: *C*" }, ProfileManager.Instance.GetProfileNames());
            ProfileManager.Instance.RenameActiveProfile("Ann");
            // Renaming again leaves a single file, so the rename replaces the old file.
            Assert.Single(Directory.GetFiles(ProfileManager.ProfilesPath));
            Profile.MusicVolume = 0.4f;
            Profile.Fullscreen = false;
            SceneSwitcher.Instance.SwitchScene(Scenes.Main);

            Host.Reset();
            Start(Scenes.Main, "Ann");
            // The saved music volume and fullscreen setting are applied on the next start.
            Assert.Equal(0.4f, Get<AudioSource>("AudioManager").volume);
            Assert.False(Screen.fullScreen);
        }

        [Fact]
        public void RestartThroughTheSplashActivatesThePlayerSavedLast()
        {
            Load(Scenes.Splash);
            // 6 s reaches the main menu, where the new-player window takes the name.
            Host.Wait(6);
            Host.Type(Host.Find("NameInput"), "Ann");
            Click("OkButton");
            Host.Reset();
            Load(Scenes.Splash);
            // After the restart the splash loads the last saved player, whose file is named after
            // it, and the new-player window stays closed.
            Assert.Equal("Ann", Profile.PlayerName);
            Assert.True(File.Exists(Path.Combine(ProfileManager.ProfilesPath, "Ann.xml")));
            Host.Wait(6);
            Assert.False(Host.Find("NewPlayer").transform.GetChild(0).gameObject.activeSelf);
        }

        [Fact]
        public void DOTweenSamplesMoveTheirTargets()
        {
            Load(Scenes.Basics);
            Transform cubeA = Host.Find("CubeA").transform;
            Transform cubeB = Host.Find("CubeB").transform;
            // Targets are checked just before key times, within Near's tolerance.
            Host.Wait(0.96f);
            Near(new Vector3(-2, 2, 0), cubeA.position);
            Near(new Vector3(-2, 2, 0), cubeB.position);
            Host.Wait(1);
            Near(Vector3.zero, cubeA.position);
            Host.Wait(10.5f);
            Near(new Vector3(-1, 1, 0), cubeB.position);

            Load(Scenes.Sequences);
            Transform cube = Host.Find("Cube").transform;
            Host.Wait(1.96f);
            Near(new Vector3(4, 2, 0), cube.position);
            // Mid-sequence the cube is squashed to 0.2 in y and turned 135 degrees; at the end it
            // is back at the origin at full scale.
            Assert.Equal(0.2f, cube.localScale.y, 2);
            Assert.Equal(135, cube.eulerAngles.y, 0);
            Host.Wait(6);
            Near(Vector3.zero, cube.position);
            Assert.Equal(1, cube.localScale.y, 2);
        }

        private static void Near(Vector3 expected, Vector3 actual)
        {
            // Passes when the points are closer than 0.05 units, and otherwise reports both.
            Assert.True(Vector3.Distance(expected, actual) < 0.05f, "expected " + expected + ", was " + actual);
        }

        [Fact]
        public void SplashSettingsAreCreatedOnceAtTheirPath()
        {
            SplashSettings settings = SplashSettings.GetData();
            // Repeated calls return the same instance, which is also the asset at the editor path
            // and the current selection.
            Assert.Same(settings, SplashSettings.GetData());
            Assert.Same(settings, AssetDatabase.LoadAssetAtPath("Assets/Editor/SplashEditor/SplashSettings.asset", typeof(SplashSettings)));
            Assert.Same(settings, Selection.activeObject);
        }
    }
}
