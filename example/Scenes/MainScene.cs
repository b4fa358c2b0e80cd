/*
 * Builds the main menu in code: a canvas with a transparent overlay, a greeting, a menu column of
 * buttons and one window per menu entry. Each window comes from Kit.Window, gets its controls in
 * its panel, receives controls and data as name and value pairs, and gets a menu button that calls
 * its Show. Some windows are linked to each other: Soundtracks and Wallpapers share the
 * confirmation window, the new-player window receives the difficulty window, and the new-player OK
 * button also refreshes the player list. The static constructor fills Gears before first use, so
 * Build, NewAchievementPopUp and other scenes share one array. Every button that Build makes goes
 * through Button, so it carries the click sound.
 */
using Belmera.Common.Audio;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Zenritix.Level;
using Zenritix.UI;
using Zenritix.UI.Main;
using Zenritix.UI.Main.PersonalData;

namespace Example
{
    /// <summary>
    /// The main menu: the player's greeting, the menu buttons and the windows they open over the dim background.
    /// </summary>
    public static class MainScene
    {
        /// <summary>
        /// The ten gears of the game: Credits opens the casket and achievement 11 is granted once all are found.
        /// </summary>
        public static readonly Resource[] Gears = new Resource[10];

        /// <summary>
        /// Fetched once when the class initializes, then shared by every ButtonClickSound that
        /// Button adds.
        /// </summary>
        private static readonly AudioData ClickSound = Kit.Sound("Click");

        /// <summary>
        /// Field initializers run before this body, so Gears already holds ten empty slots and
        /// ClickSound is already set when the loop starts.
        /// </summary>
        static MainScene()
        {
            for (int i = 0; i < Gears.Length; i++)
            {
                // Names are 1-based while slots are 0-based: slot 0 gets Gear1 and slot 9 gets
                // Gear10.
                Gears[i] = Kit.Asset<Resource>("Gear" + (i + 1));
            }
        }

        public static void Build()
        {
            // The canvas is created with a null parent and an 800 by 600 size. Every other menu
            // object is built under it, either directly or through the menu and window panels.
            Transform canvas = Kit.Ui("MainCanvas", null, 800, 600).transform;
            Image dim = Kit.Image("BlackRect", canvas);
            // Color.clear makes the overlay fully transparent at start. BlackRect is added to the
            // same object next.
            dim.color = Color.clear;
            Kit.Add<BlackRect>(dim.gameObject);
            Kit.Add<PlayerName>(Kit.Text("PlayerName", canvas).gameObject, "_helloTextKey", "player_greeting");
            Transform menu = Kit.Ui("Menu", canvas).transform;
            MainMenu mainMenu = Kit.Add<MainMenu>(menu.gameObject);
            // The lambda looks up SceneSingleton<SceneSwitcher>.Instance only when clicked, so no
            // switcher has to exist while Build runs.
            Button("PlayButton", menu, () => SceneSingleton<SceneSwitcher>.Instance.SwitchScene(Scenes.Map));

            // Kit.Window returns the component and, through out, the panel for its controls. Every
            // later window reuses panel as its out target, so each block must be done with its
            // panel before the next Kit.Window call.
            Window confirmation = Kit.Window<Window>("Confirmation", canvas, out Transform panel);
            // This window is later passed to both Soundtracks and Wallpapers as
            // _confirmationWindow, so both show this one fixed message.
            Kit.Text("ConfirmationText", panel, "Saved to your documents folder.");
            Button("ConfirmationOkButton", panel, confirmation.Close);

            Difficulty difficulty = Kit.Window<Difficulty>("Difficulty", canvas, out panel);
            // All three toggles get this ToggleGroup, which lets at most one of them be on at a
            // time.
            ToggleGroup modes = Kit.Add<ToggleGroup>(panel.gameObject);
            Kit.Set(difficulty, "_easyTogggle", Kit.Toggle("EasyToggle", panel, modes, "Easy"),
                "_normalTogggle", Kit.Toggle("NormalToggle", panel, modes, "Normal"), "_hardTogggle", Kit.Toggle("HardToggle", panel, modes, "Hard"));
            Button("ApplyButton", panel, difficulty.Apply);
            // Difficulty is built before NewPlayer because C# needs the difficulty variable
            // declared before NewPlayer receives it as _difficultWIndow.
            Button("DifficultyButton", menu, difficulty.Show);

            NewPlayerWindow newPlayer = Kit.Window<NewPlayerWindow>("NewPlayer", canvas, out panel);
            InputField input = Kit.Add<InputField>(Kit.Ui("NameInput", panel));
            // The lambda drops the typed text, because OnInputChange is called without arguments.
            Host.AddPersistentListener(input.onValueChanged, text => newPlayer.OnInputChange());
            // ok is kept in a variable because it is needed twice: as _okButton here, and for the
            // listener that refreshes Players.
            Button ok = Button("OkButton", panel, newPlayer.CreatePlayer);
            Kit.Set(newPlayer, "_inputField", input, "_difficultWIndow", difficulty,
                "_cancelButton", Button("CancelButton", panel, newPlayer.Close), "_okButton", ok);

            Profiles profiles = Kit.Window<Profiles>("Players", canvas, out panel);
            ToggleGroup rows = Kit.Add<ToggleGroup>(panel.gameObject);
            var players = new GameObject[4];
            // This builds four toggle rows, Player1 to Player4, in one group and with empty
            // labels. They are passed to Profiles as GameObjects in _playerStrings.
            for (int i = 0; i < players.Length; i++)
            {
                players[i] = Kit.Toggle("Player" + (i + 1), panel, rows, "").gameObject;
            }
            // AddPlayerButton sits inside Players but opens the NewPlayer window, so the two
            // windows are linked through this button.
            Kit.Set(profiles, "_playerStrings", players, "_toggleGroup", rows,
                "_addPlayer", Button("AddPlayerButton", panel, newPlayer.Show),
                "_deletePlayer", Button("DeletePlayerButton", panel, profiles.DeleteSelectedPlayer),
                "_changePlayer", Button("ChangePlayerButton", panel, profiles.ChangeSelectedPlayer));
            // A player added from Players is listed when Players comes back (its rows are found only while it shows).
            GameObject list = panel.gameObject;
            // The lambda captures list rather than panel, because every later Kit.Window call
            // reassigns panel. A closure over panel would test the last panel assigned, the
            // Achievements one, at click time.
            Host.AddPersistentListener(ok.onClick, () => { if (list.activeInHierarchy) profiles.UpdateUI(); });
            Button("PlayersCloseButton", panel, profiles.Close);
            Button("PlayersButton", menu, profiles.Show);

            Options options = Kit.Window<Options>("Options", canvas, out panel);
            // The toggle lambdas ignore the new state, because the Options handlers are called
            // without it.
            Kit.Set(options, "_soundSlider", Kit.Slider("SoundSlider", panel, options.OnSoundChange),
                "_musicSlider", Kit.Slider("MusicSlider", panel, options.OnMusicChange),
                "_fullscreenToggle", Kit.Toggle("FullscreenToggle", panel, onChange: on => options.OnFullscreenChange()),
                "_tutorialToggle", Kit.Toggle("TutorialToggle", panel, onChange: on => options.OnTutorialChange()),
                "_cursorToggle", Kit.Toggle("SystemCursorToggle", panel, onChange: on => options.OnCursorChange()));
            Button("OptionsOkButton", panel, options.Close);
            Button("DiscardButton", panel, options.Discard);
            Button("OptionsButton", menu, options.Show);

            Credits credits = Kit.Window<Credits>("Credits", canvas, out panel);
            // The five keys credits_1 to credits_5 go with the two text columns. The casket scene
            // and Gears are passed alongside them.
            Kit.Set(credits, "_localeKeys", new[] { "credits_1", "credits_2", "credits_3", "credits_4", "credits_5" },
                "_gearResources", Gears, "_casket", Kit.Scene(Scenes.Casket),
                "_text1", Kit.Text("CreditsColumn1", panel), "_text2", Kit.Text("CreditsColumn2", panel));
            Button("CreditsCloseButton", panel, credits.Close);
            Button("CreditsButton", menu, credits.Show);

            PersonalData personalData = Kit.Window<PersonalData>("PersonalData", canvas, out panel);
            var persons = new Person[3];
            for (int i = 0; i < persons.Length; i++)
            {
                // For i = 0 this gives sprite Person1, title key person_1_title and description
                // key person_1. For i = 2 it gives Person3, person_3_title and person_3.
                persons[i] = Kit.Value<Person>("_sprite", Kit.Sprite("Person" + (i + 1)),
                    "_titleLocalizationKey", "person_" + (i + 1) + "_title", "_descriptionLocalizationKey", "person_" + (i + 1));
            }
            Kit.Set(personalData, "_persons", persons, "_image", Kit.Image("PersonImage", panel),
                "_header", Kit.Text("PersonHeader", panel), "_text", Kit.Text("PersonText", panel));
            // Previous and next both use Scroll, stepping by minus one and plus one.
            Button("PreviousPersonButton", panel, () => personalData.Scroll(-1));
            Button("NextPersonButton", panel, () => personalData.Scroll(1));
            Button("PersonalDataCloseButton", panel, personalData.Close);
            Button("PersonalDataButton", menu, personalData.Show);

            Soundtracks soundtracks = Kit.Window<Soundtracks>("Soundtracks", canvas, out panel);
            // The same play sprite is both the icon's starting image and _playIcon, so the icon
            // starts in its play look.
            Sprite play = Kit.Sprite("PlayIcon");
            // _tracks, _trackNames and _playPauseIcons are parallel one-element arrays. Index 0,
            // which the buttons below pass, is the only valid index.
            Kit.Set(soundtracks, "_mainTrack", SplashScene.MainTheme, "_tracks", new[] { Kit.Clip("Meadows") },
                "_trackNames", new[] { "Meadows.wav" }, "_playPauseIcons", new[] { Kit.Image("MeadowsIcon", panel, play) },
                "_playIcon", play, "_pauseIcon", Kit.Sprite("PauseIcon"), "_confirmationWindow", confirmation);
            Button("PlayTrackButton", panel, () => soundtracks.PlayPause(0));
            Button("SaveTrackButton", panel, () => soundtracks.SaveTrack(0));
            Button("SoundtracksCloseButton", panel, soundtracks.Close);
            Button("SoundtracksButton", menu, soundtracks.Show);

            Wallpapers wallpapers = Kit.Window<Wallpapers>("Wallpapers", canvas, out panel);
            Kit.Set(wallpapers, "_image", Kit.Image("Wallpaper", panel), "_confirmationWindow", confirmation);
            Button("PreviousWallpaperButton", panel, () => wallpapers.Scroll(-1));
            Button("NextWallpaperButton", panel, () => wallpapers.Scroll(1));
            Button("SaveWallpaperButton", panel, wallpapers.SaveWallpaper);
            Button("WallpapersCloseButton", panel, wallpapers.Close);
            Button("WallpapersButton", menu, wallpapers.Show);

            Walkthrough walkthrough = Kit.Window<Walkthrough>("Walkthrough", canvas, out panel);
            ToggleGroup levels = Kit.Add<ToggleGroup>(panel.gameObject);
            // There are two walkthrough entries. Level 2's entry has Scenes.Level as its
            // _activateAfterLevel scene.
            Kit.Set(walkthrough, "_levelImage", Kit.Image("LevelScreenshot", panel), "_levelDescription", Kit.Text("LevelDescription", panel),
                "_walkthroughLevels", new[]
                {
                    WalkthroughLevel(1, "", panel, levels, walkthrough),
                    WalkthroughLevel(2, Scenes.Level, panel, levels, walkthrough)
                });
            Button("WalkthroughCloseButton", panel, walkthrough.Close);
            Button("WalkthroughButton", menu, walkthrough.Show);

            Window achievements = Kit.Window<Window>("Achievements", canvas, out panel);
            GameObject view = Kit.Ui("AchievementsView", panel);
            Sprite complete = Kit.Sprite("AchievementComplete");
            Sprite incomplete = Kit.Sprite("AchievementIncomplete");
            // The loop bound is inclusive, so it makes twelve items numbered 1 to 12. For i = 3
            // that gives object Achievement3, title key achievement_3_name and description key
            // achievement_3. All items share the two sprites; complete ones are white and
            // incomplete ones are grey at 0.5.
            for (int i = 1; i <= 12; i++)
            {
                GameObject item = Kit.Ui("Achievement" + i, view.transform);
                Kit.Add<Achievement>(item, "_background", Kit.Image("Achievement" + i + "Background", item.transform),
                    "_title", Kit.Text("Achievement" + i + "Title", item.transform), "_description", Kit.Text("Achievement" + i + "Text", item.transform),
                    "_completeSprite", complete, "_incompleteSprite", incomplete, "_completeColor", Color.white,
                    "_incompleteColor", new Color(0.5f, 0.5f, 0.5f), "_titleKey", "achievement_" + i + "_name", "_descriptionKey", "achievement_" + i);
            }
            // The scrollbar is created first because CustomScrollRect receives it. The ScrollRect
            // is added to the same view that holds the items.
            Scrollbar scrollbar = Kit.Add<Scrollbar>(Kit.Ui("AchievementsScrollbar", panel));
            CustomScrollRect scroll = Kit.Add<CustomScrollRect>(view, "_scrollRect", Kit.Add<ScrollRect>(view), "_scrollBar", scrollbar);
            // Scrollbar moves are forwarded to CustomScrollRect, and the float value is dropped.
            Host.AddPersistentListener(scrollbar.onValueChanged, value => scroll.OnScrollBarMoved());
            Button("ScrollUpButton", panel, scroll.ScrollUp);
            Button("ScrollDownButton", panel, scroll.ScrollDown);
            Button("AchievementsCloseButton", panel, achievements.Close);
            Button("AchievementsButton", menu, achievements.Show);

            // Quit calls into the MainMenu component added to the menu object at the start.
            Button("QuitButton", menu, mainMenu.Quit);
            // The pop-up is built last, directly under the canvas.
            NewAchievementPopUp(canvas);
        }

        /// <summary>
        /// The pop-up that grants achievements, in every scene that can earn one.
        /// </summary>
        public static void NewAchievementPopUp(Transform parent)
        {
            // The pop-up is 300 by 80 under parent. MapScene passes null here.
            GameObject popUp = Kit.Ui("NewAchievement", parent, 300, 80);
            // Achievements 1 and 2 are bound to Scenes.Level and MapScene.Level2, and achievements
            // 3 to 5 to the scene names Level3 to Level5. _allLevelsScenes lists Level, Level2 and
            // Bonus. _gearsResources is the same Gears array Credits gets.
            Kit.Add<NewAchievement>(popUp, "_animator", Kit.Add<Animator>(popUp),
                "_title", Kit.Text("NewAchievementTitle", popUp.transform), "_description", Kit.Text("NewAchievementText", popUp.transform),
                "_achievement1LevelScene", Kit.Scene(Scenes.Level), "_achievement2LevelScene", Kit.Scene(MapScene.Level2),
                "_achievement3LevelScene", Kit.Scene("Level3"), "_achievement4LevelScene", Kit.Scene("Level4"),
                "_achievement5LevelScene", Kit.Scene("Level5"),
                "_allLevelsScenes", new[] { Kit.Scene(Scenes.Level), Kit.Scene(MapScene.Level2), Kit.Scene(MapScene.Bonus) },
                "_gearsResources", Gears);
        }

        /// <summary>
        /// A button wired to onClick that also plays the click sound.
        /// </summary>
        public static Button Button(string name, Transform parent, UnityAction onClick)
        {
            Button button = Kit.Button(name, parent, onClick);
            // The sound component sits on the button's own object, and every one of them shares
            // ClickSound. The button is returned so callers can keep it, as NewPlayer's OK button
            // is kept.
            Kit.Add<ButtonClickSound>(button.gameObject, "_audioData", ClickSound);
            return button;
        }

        private static WalkthroughLevel WalkthroughLevel(int number, string afterLevel, Transform parent, ToggleGroup group, Walkthrough walkthrough)
        {
            // Each config gets the level number as text and star times of 60, 90 and 120. For
            // number 2 this gives Level2Config, toggle WalkthroughLevel2, sprite Level2Screenshot
            // and key walkthrough_level_2.
            ZenritixLevelConfig config = Kit.Asset<ZenritixLevelConfig>("Level" + number + "Config", "_levelPrefixKey", "level_prefix",
                "_levelNum", number.ToString(), "_threeStarsTime", 60, "_twoStarsTime", 90, "_oneStarTime", 120);
            // The toggle joins the shared group, and its handler ignores the toggle state.
            return Kit.Add<WalkthroughLevel>(Kit.Toggle("WalkthroughLevel" + number, parent, group, "", on => walkthrough.ShowSelectedLevel()).gameObject,
                "_levelConfig", config, "_activateAfterLevel", Kit.Scene(afterLevel),
                "_screenshot", Kit.Sprite("Level" + number + "Screenshot"), "_description", "walkthrough_level_" + number);
        }
    }
}
