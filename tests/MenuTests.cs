/*
 * Exercises the main menu scene through its windows: new and existing profiles, difficulty and
 * star times, options, credits and the casket scene, info pages, soundtracks, wallpapers,
 * walkthrough, achievements and their popups, scrolling, quit, click sounds and window stacking.
 * Each test starts the scene and often seeds the profile directly. It then clicks objects by name
 * and checks UI state, profile values, files written under the home folder or the active scene.
 */
using System.IO;
using System.Linq;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenritix.Level;
using Zenritix.UI;

namespace Tests
{
    /// <summary>
    /// The main menu and its windows.
    /// </summary>
    public class MenuTests : GameTest
    {
        private static AudioSource Music
        {
            get { return Get<AudioSource>("AudioManager"); }
        }

        /// <summary>
        /// A window's root stays in the scene; it counts as open when its first child is active.
        /// </summary>
        private static bool Open(string window)
        {
            return Host.Find(window).transform.GetChild(0).gameObject.activeSelf;
        }

        [Fact]
        public void NewPlayerNamesTheUnnamedProfileThenAsksTheDifficulty()
        {
            // An empty profile name opens the new-player window with OK disabled until a name is
            // typed, and with Cancel disabled for this first, unnamed profile.
            Start(Scenes.Main, "");
            Button ok = Get<Button>("OkButton");
            Assert.False(ok.interactable);
            Assert.False(Get<Button>("CancelButton").interactable);
            Host.Type(Host.Find("NameInput"), "Ann");
            Assert.True(ok.interactable);
            Click("OkButton");
            Assert.Equal("Hello, Ann!", Get<Text>("PlayerName").text);
            Assert.True(Open("Difficulty"));
            // Naming renames the unnamed profile rather than adding a second one.
            Assert.Equal(new[] { "Ann" }, ProfileManager.Instance.GetProfileNames());
            // Checked in each of the three modes because switching the mode changes which counts
            // the profile reads.
            for (int mode = 0; mode < 3; mode++)
            {
                Profile.GameMode = mode;
                Assert.Equal(1, Profile.GetPersistentResourceCount("tutorial"));
            }

            Click("PlayersButton");
            Click("AddPlayerButton");
            // A name that already exists keeps OK disabled; Cancel is enabled now that a named
            // profile exists.
            Host.Type(Host.Find("NameInput"), "Ann");
            Assert.False(ok.interactable);
            Assert.True(Get<Button>("CancelButton").interactable);
            Host.Type(Host.Find("NameInput"), "Bob");
            Click("OkButton");
            // The added profile becomes the active one.
            Assert.Equal(new[] { "Ann", "Bob" }, ProfileManager.Instance.GetProfileNames());
            Assert.Equal("Hello, Bob!", Get<Text>("PlayerName").text);
        }

        [Fact]
        public void PlayersSwitchesAndDeletesTheCheckedOneButNeverTheLast()
        {
            Start(Scenes.Main, "Bob");
            // Adds three profiles to the started one, four in all, with the last added left
            // active.
            foreach (string name in new[] { "Cy", "Dee", "Ann" })
            {
                ProfileManager.Instance.SetActiveProfile<ZenritixPlayerProfile>(name);
            }
            Click("PlayersButton");
            // The list is sorted by name, not by creation order, and the active profile's toggle
            // is checked.
            Assert.Equal("Ann", Get<Text>("Player1Label").text);
            Assert.True(Get<Toggle>("Player1").isOn);
            // Add is disabled at four profiles and enabled again once one is deleted.
            Assert.False(Get<Button>("AddPlayerButton").interactable);
            Click("Player2");
            Click("ChangePlayerButton");
            Assert.Equal("Hello, Bob!", Get<Text>("PlayerName").text);
            // Delete removes the checked, active profile, and the first remaining name becomes
            // active.
            Click("DeletePlayerButton");
            Assert.Equal(new[] { "Ann", "Cy", "Dee" }, ProfileManager.Instance.GetProfileNames());
            Assert.Equal("Ann", Profile.PlayerName);
            Assert.True(Get<Button>("AddPlayerButton").interactable);
            Click("DeletePlayerButton");
            Click("DeletePlayerButton");
            // Two more deletes leave one profile, the last by name.
            Assert.Equal("Dee", Profile.PlayerName);
            // With a single profile Delete is disabled, and clicking it changes nothing.
            Assert.False(Get<Button>("DeletePlayerButton").interactable);
            Click("DeletePlayerButton");
            Assert.Equal(new[] { "Dee" }, ProfileManager.Instance.GetProfileNames());
            Click("AddPlayerButton");
            Host.Wait(0.2f);
            Host.Type(Host.Find("NameInput"), "Eve");
            Click("OkButton");
            Click("ApplyButton");
            // After Apply the new name sorts second, and its toggle is the only active one in the
            // group.
            Assert.Equal("Eve", Get<Text>("Player2Label").text);
            Assert.Equal(new[] { "Player2" }, Get<ToggleGroup>("PlayersWindow").ActiveToggles().Select(t => t.name));
        }

        [Fact]
        public void DifficultyStoresTheCheckedModeAndStarTimesFollowIt()
        {
            Start(Scenes.Main);
            Profile.GameMode = (int)ZenritixGameMode.Hard;
            Click("DifficultyButton");
            Assert.True(Get<Toggle>("HardToggle").isOn);
            Click("EasyToggle");
            Assert.False(Get<Toggle>("HardToggle").isOn);
            Click("ApplyButton");
            Assert.Equal((int)ZenritixGameMode.Easy, Profile.GameMode);
            // Builds a config with a three-star time of 100 and a one-star time of 200; the
            // getters scale these by the current mode.
            var config = Kit.Asset<ZenritixLevelConfig>("Config", "_threeStarsTime", 100, "_oneStarTime", 200);
            // Easy: 100 becomes 160.
            Assert.Equal(160, config.ThreeStarsTime);
            Profile.GameMode = (int)ZenritixGameMode.Normal;
            // Normal: 100 becomes 130.
            Assert.Equal(130, config.ThreeStarsTime);
            Profile.GameMode = (int)ZenritixGameMode.Hard;
            // Hard leaves the one-star time at its stored 200.
            Assert.Equal(200, config.OneStarTime);
        }

        [Fact]
        public void OptionsApplyLiveAndDiscardRestoresThem()
        {
            Start(Scenes.Main);
            Click("OptionsButton");
            Get<Slider>("SoundSlider").value = 0.3f;
            Get<Slider>("MusicSlider").value = 0.2f;
            Click("FullscreenToggle");
            Click("TutorialToggle");
            Click("SystemCursorToggle");
            // Changes apply at once, before any OK: sound volume, music source volume, fullscreen,
            // the tutorial flag and the cursor.
            Assert.Equal(0.3f, Profile.SoundVolume);
            Assert.Equal(0.2f, Music.volume);
            Assert.False(Screen.fullScreen);
            Assert.Equal(1, Profile.GetPersistentResourceCount("tutorial"));
            Assert.Contains("cursor=system", Host.PrintScreen());
            // Discard restores the values from before the window opened: volumes 1, fullscreen on,
            // tutorial 0 and the normal cursor.
            Click("DiscardButton");
            Assert.Equal(1, Profile.SoundVolume);
            Assert.Equal(1, Music.volume);
            Assert.True(Screen.fullScreen);
            Assert.Equal(0, Profile.GetPersistentResourceCount("tutorial"));
            Assert.Contains("cursor=NormalCursor", Host.PrintScreen());

            Click("OptionsButton");
            Get<Slider>("MusicSlider").value = 0.5f;
            Click("OptionsOkButton");
            // OK keeps the changed music volume in the profile.
            Assert.Equal(0.5f, Profile.MusicVolume);
        }

        [Fact]
        public void CreditsShowTwoColumnsOrTheCasketOnceTenGearsAreFound()
        {
            Start(Scenes.Main);
            // Nine gears at count 5 still give the credits window. The tenth, found even once,
            // sends the credits button to the casket scene instead.
            for (int i = 0; i < 9; i++)
            {
                Profile.SavePersistentResourceCount(MainScene.Gears[i].name, 5);
            }
            Click("CreditsButton");
            // The credits split into two columns, and each name block ends with a blank line.
            Assert.Equal("Game design\nAnn Example\n\nProgramming\nBo Sample\n\n", Get<Text>("CreditsColumn1").text);
            Assert.StartsWith("Art\nCy Placeholder\n\n", Get<Text>("CreditsColumn2").text);
            Click("CreditsCloseButton");
            Profile.SavePersistentResourceCount(MainScene.Gears[9].name, 1);
            Click("CreditsButton");
            Host.Wait(0.5f);
            Assert.Equal(Scenes.Casket, SceneManager.GetActiveScene().name);
            Assert.NotNull(Get<Zenritix.UI.Casket.Casket>("Casket"));
            Click("BackButton");
            Host.Wait(0.5f);
            Assert.Equal(Scenes.Main, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PersonalDataScrollsAroundBothEnds()
        {
            Start(Scenes.Main);
            Click("PersonalDataButton");
            Assert.Equal("Ant", Get<Text>("PersonHeader").text);
            // The list wraps: previous from the first entry shows the last one, and next from the
            // last returns to the first.
            Click("PreviousPersonButton");
            Assert.Equal("Dragonfly", Get<Text>("PersonHeader").text);
            Assert.Equal("Flies over every obstacle.", Get<Text>("PersonText").text);
            Assert.Equal("Person3", Get<Image>("PersonImage").sprite.name);
            Click("NextPersonButton");
            Assert.Equal("Ant", Get<Text>("PersonHeader").text);
        }

        [Fact]
        public void SoundtracksPlayPauseAndSaveATrack()
        {
            Start(Scenes.Main);
            Click("SoundtracksButton");
            Click("PlayTrackButton");
            // Playing a track swaps the music clip and shows a pause icon.
            Assert.Equal("Meadows", Music.clip.name);
            Assert.Equal("PauseIcon", Get<Image>("MeadowsIcon").sprite.name);
            // A second click pauses it and restores the main theme.
            Click("PlayTrackButton");
            Assert.Equal("MainTheme", Music.clip.name);
            Assert.Equal("PlayIcon", Get<Image>("MeadowsIcon").sprite.name);
            Click("PlayTrackButton");
            // Saving writes the track as a wav file, named after it, into Documents under the
            // product name in the home folder.
            Click("SaveTrackButton");
            Assert.True(File.Exists(Path.Combine(Home, "Documents", Application.productName, "Meadows.wav")));
            Host.Wait(0.2f);
            // The confirmation window is open 0.2 s after the save.
            Assert.True(Open("Confirmation"));
            Click("ConfirmationOkButton");
            Click("SoundtracksCloseButton");
            // Closing the window returns to the main theme, still playing, and resets the track
            // icon.
            Assert.Equal("MainTheme", Music.clip.name);
            Assert.True(Music.isPlaying);
            Click("SoundtracksButton");
            Assert.Equal("PlayIcon", Get<Image>("MeadowsIcon").sprite.name);
        }

        [Fact]
        public void WallpapersScrollAroundAndSaveTheShownOne()
        {
            Start(Scenes.Main);
            Click("WallpapersButton");
            Image wallpaper = Get<Image>("Wallpaper");
            string first = wallpaper.sprite.texture.name;
            // Two wallpapers cycle: two nexts return to the first, and previous steps back to the
            // second.
            Click("NextWallpaperButton");
            string second = wallpaper.sprite.texture.name;
            Assert.NotEqual(first, second);
            Click("NextWallpaperButton");
            Assert.Equal(first, wallpaper.sprite.texture.name);
            Click("PreviousWallpaperButton");
            Assert.Equal(second, wallpaper.sprite.texture.name);
            Click("SaveWallpaperButton");
            // The saved file is named after the shown texture with a png extension.
            Assert.True(File.Exists(Path.Combine(Home, "Documents", Application.productName, second + ".png")));
            Assert.True(Open("Confirmation"));
        }

        [Fact]
        public void WalkthroughSelectsTheLastUnlockedLevel()
        {
            Start(Scenes.Main);
            Click("WalkthroughButton");
            Assert.Equal("Level 1", Get<Text>("WalkthroughLevel1Label").text);
            // With no level complete, level 1 is preselected and level 2 is locked.
            Assert.True(Get<Toggle>("WalkthroughLevel1").isOn);
            Assert.False(Get<Toggle>("WalkthroughLevel2").interactable);
            Assert.Equal("Clear the yard for the first camp.\nTip: build the farm first.", Get<Text>("LevelDescription").text);
            // Clicking the locked entry keeps level 1 selected.
            Click("WalkthroughLevel2");
            Assert.True(Get<Toggle>("WalkthroughLevel1").isOn);
            Click("WalkthroughCloseButton");
            // Completing level 1 unlocks level 2, which is then preselected together with its
            // screenshot.
            Profile.GetLevelResult(Scenes.Level).Complete = true;
            Click("WalkthroughButton");
            Assert.True(Get<Toggle>("WalkthroughLevel2").isOn);
            Assert.Equal("Level2Screenshot", Get<Image>("LevelScreenshot").sprite.name);
            Click("WalkthroughLevel1");
            Assert.Equal("Level1Screenshot", Get<Image>("LevelScreenshot").sprite.name);
        }

        [Fact]
        public void AchievementsShowCompleteOrIncomplete()
        {
            Start(Scenes.Main);
            Profile.CompleteAchievement("achievement_2_name");
            Click("AchievementsButton");
            Assert.Equal("AchievementComplete", Get<Image>("Achievement2Background").sprite.name);
            Assert.Equal("Getting There", Get<Text>("Achievement2Title").text);
            // A completed achievement gets the complete background and white text; an incomplete
            // one gets neither.
            Assert.Equal(Color.white, Get<Text>("Achievement2Text").color);
            Assert.Equal("AchievementIncomplete", Get<Image>("Achievement1Background").sprite.name);
            Assert.NotEqual(Color.white, Get<Text>("Achievement1Title").color);
        }

        [Fact]
        public void AchievementPopUpsShowOneAtATime()
        {
            Start(Scenes.Main);
            Profile.GetLevelResult(Scenes.Level).Complete = true;
            foreach (var gear in MainScene.Gears)
            {
                Profile.SavePersistentResourceCount(gear.name, 1);
            }
            // The reload has level 1 complete and every gear found. The first popup is up at once
            // in its Show state, and its achievement is stored as complete.
            Load(Scenes.Main);
            Assert.Equal("First Steps", Get<Text>("NewAchievementTitle").text);
            Assert.True(Get<Animator>("NewAchievement").GetCurrentAnimatorStateInfo(0).IsName("Show"));
            Assert.True(Profile.IsAchievementComplete("achievement_1_name"));
            // Queued twice, the same achievement shows once: the popup after First Purchase is
            // Gear Collector.
            NewAchievement.Instance.ShowInQueue("achievement_8");
            NewAchievement.Instance.ShowInQueue("achievement_8");
            Assert.Equal("First Steps", Get<Text>("NewAchievementTitle").text);
            Host.Wait(3);
            Assert.Equal("First Purchase", Get<Text>("NewAchievementTitle").text);
            // Showing popups from the queue does not mark achievement_11 or achievement_12
            // complete.
            Assert.False(Profile.IsAchievementComplete("achievement_11_name"));
            Host.Wait(2.5f);
            Assert.Equal("Gear Collector", Get<Text>("NewAchievementTitle").text);
            Host.Wait(3);
            Assert.False(Profile.IsAchievementComplete("achievement_12_name"));
        }

        [Fact]
        public void ScrollButtonsAndScrollbarMoveTheList()
        {
            Start(Scenes.Main);
            Click("AchievementsButton");
            var list = Get<ScrollRect>("AchievementsView");
            Click("ScrollUpButton");
            // Up moves to the top at 1, and one down step subtracts 0.1 to reach 0.9.
            Assert.Equal(1, list.verticalNormalizedPosition);
            Click("ScrollDownButton");
            Assert.Equal(0.9f, list.verticalNormalizedPosition, 4);
            // The scrollbar runs the other way, its value being 1 minus the list position, so 0.75
            // gives 0.25.
            Assert.Equal(0.1f, Get<Scrollbar>("AchievementsScrollbar").value, 4);
            Get<Scrollbar>("AchievementsScrollbar").value = 0.75f;
            Assert.Equal(0.25f, list.verticalNormalizedPosition, 4);
        }

        [Fact]
        public void QuitAsksTheApplicationToQuit()
        {
            Start(Scenes.Main);
            Click("QuitButton");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void ButtonsPlayTheClickSound()
        {
            Start(Scenes.Main);
            Click("OptionsButton");
            // Passes when any AudioSource on the audio manager is playing the Click clip.
            Assert.Contains(Host.Find("AudioManager").GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "Click");
        }

        [Fact]
        public void WindowsStackOverTheDimBackground()
        {
            Start(Scenes.Main);
            Image dim = Get<Image>("BlackRect");
            Assert.False(dim.enabled);
            Click("OptionsButton");
            // Opening Difficulty from Options hides Options and turns the dim background on.
            Click("DifficultyButton");
            Host.Wait(0.2f);
            Assert.True(dim.enabled);
            Assert.False(Open("Options"));
            Assert.True(Open("Difficulty"));
            // Apply returns to Options with the dim still on.
            Click("ApplyButton");
            Host.Wait(0.2f);
            Assert.True(Open("Options"));
            Assert.True(dim.enabled);
            // Closing the last window turns the dim off once the close has run its 1 s.
            Click("OptionsOkButton");
            Host.Wait(1);
            Assert.False(Open("Options"));
            Assert.False(dim.enabled);
            // Reopening Options 0.2 s after a close still ends with the dim faded fully in, at
            // alpha 0.6.
            Click("OptionsButton");
            Click("OptionsOkButton");
            Host.Wait(0.2f);
            Click("OptionsButton");
            Host.Wait(1);
            Assert.True(dim.enabled);
            Assert.Equal(0.6f, dim.color.a, 3);
        }
    }
}
