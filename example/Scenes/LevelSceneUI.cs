/*
 * Builds the level's UI canvas as a prefab, together with the small pooled prefabs that its
 * drawers spawn. BuildUi lays down a full-screen dim rect, then the HUD, the object UI and the
 * windows. Later parts receive what they refer to: the noise bar and the extra-resources panel go
 * to the tutorial, and the noise bar also goes to the loose window; the selector goes to the
 * tutorial. Buttons are wired through Wire, which adds a persistent listener and a CursorButton.
 * Extension methods let the Options handlers serve the toggles' bool events.
 */
using System;
using System.Collections.Generic;
using Belmera.Game.Bonuses;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Zenritix.Level;
using Zenritix.Level.BackpackDrawer;
using Zenritix.Level.Dialogs;
using Zenritix.Level.GameCursor;
using Zenritix.Level.LevelObjectUI;
using Zenritix.Level.LevelObjectUI.ContextMenu;
using Zenritix.Level.LevelObjectUI.WorkProgressDrawer;
using Zenritix.Level.Tutorial;
using Zenritix.UI;

namespace Example
{
    /// <summary>
    /// The level UI prefab that LevelUILoader instantiates, and the pooled prefabs (CachablePrefab) its parts draw.
    /// Its buttons are wired in the prefab, so each clone calls its own components.
    /// </summary>
    public static partial class LevelScene
    {
        /// <summary>
        /// Set by BuildPrefabs and shared: LevelScene's Work places them on workable objects, and
        /// the DustDrawer and ConstructionCompleteDrawer here receive the same objects.
        /// </summary>
        private static GameObject _dust, _stars;

        private static void BuildPrefabs()
        {
            // Dust gets a sprite image; WorkStars gets none and shows itself through its particle
            // system and work-done sound.
            _dust = Prefab("Dust", "dust");
            _stars = Prefab("WorkStars");
            Kit.Add<WorkStars>(_stars, "_particleSystem", _stars.AddComponent<ParticleSystem>(), "_sound", Kit.Sound("work_done"));
        }

        private static GameObject BuildUi()
        {
            GameObject canvas = Kit.Ui("LevelUI", null, 1920, 1080);
            canvas.AddComponent<Canvas>();
            // The first child of the canvas, so every element added later is drawn over it.
            Image dim = Kit.Image("BlackRect", canvas.transform);
            dim.rectTransform.sizeDelta = new Vector2(1920, 1080);
            // Transparent but still sized to the whole screen, so its button can take clicks that
            // no other element catches.
            dim.color = Color.clear;
            Wire(dim.gameObject, dim.gameObject.AddComponent<BlackRect>().Click);
            GameObject extras;
            LooseBar noise = BuildHud(canvas.transform, out extras);
            // C# evaluates the arguments left to right, so BuildObjectUi runs before BuildWindows,
            // and the windows end up above the object UI in sibling order.
            BuildWindows(canvas.transform, noise, extras, BuildObjectUi(canvas.transform));
            return Host.MakePrefab(canvas);
        }

        /// <summary>
        /// Counters, goals, timer, noise bar and bonus buttons.
        /// </summary>
        private static LooseBar BuildHud(Transform ui, out GameObject extras)
        {
            // A pooled icon with an image and a count text that carries the ResourceIndicator.
            GameObject icon = Prefab("ResourceIcon");
            Kit.Image("ResourceImage", icon.transform);
            Kit.Text("ResourceCount", icon.transform).gameObject.AddComponent<ResourceIndicator>();
            // Shows Food, Garbage, Cheese and Corn. Each icon sprite is named after the
            // lower-cased resource name, so Food uses "food". Thread appears in the extra panel
            // and Noise in the noise bar.
            Kit.Add<ResourcePanel>(Kit.Ui("ResourcePanel", ui), "_resourceIconPrefab", icon, "_resourceDescriptions",
                Array.ConvertAll(new[] { Food, Garbage, Cheese, Corn },
                    r => Kit.Value<ResourcePanel.ResourceDescription>("_resource", r, "_icon", Kit.Sprite(r.name.ToLowerInvariant()))));
            GameObject extra = Prefab("ExtraResource");
            Kit.Add<AdditionalResource>(extra, "_resourceImage", Kit.Image("ExtraImage", extra.transform),
                "_resourceCount", Kit.Text("ExtraCount", extra.transform));
            extras = Kit.Ui("AdditionalResources", ui);
            // AdditionalResourceIcon is private to the panel; the only entry here is Thread.
            Kit.Add<AdditionalResourcesPanel>(extras, "_additionalResourcePrefab", extra, "_sound", Kit.Sound("extra_resource"),
                "_additionalResources", new[]
                {
                    Kit.Private(typeof(AdditionalResourcesPanel), "AdditionalResourceIcon", "_resource", Thread, "_icon", Kit.Sprite("thread"))
                });

            GameObject number = Kit.Ui("LevelNumber", ui);
            // Fills the prefix and number texts; the config supplies _levelPrefixKey and
            // _levelNum.
            Kit.Add<LevelNumberText>(number, "_prefix", Kit.Text("LevelPrefix", number.transform), "_number", Kit.Text("LevelNum", number.transform));
            GameObject row = Prefab("GoalRow");
            row.AddComponent<Animator>();
            Kit.Add<LevelGoalUI>(row, "_description", Kit.Text("GoalText", row.transform), "_completeSound", Kit.Sound("goal_complete"));
            GameObject goals = Kit.Ui("Goals", ui);
            // Goal rows are instantiated into the Goals object itself.
            Kit.Add<LevelGoalsContainer>(goals, "_levelGoal", row, "_container", goals.transform);

            // Each star the timer shows comes from this prefab; the config's 60, 90 and 120
            // seconds set the three star times.
            GameObject star = Prefab("TimerStar", "star");
            star.AddComponent<Animator>();
            GameObject timer = Kit.Ui("Timer", ui, 300, 20);
            Kit.Add<LevelTimer>(timer, "_progressBar", Kit.Image("TimerBar", timer.transform, Kit.Sprite("timer")),
                "_particles", Kit.Ui("TimerParticles", timer.transform).transform, "_starPrefab", star,
                "_timeIsUpSound", Kit.Sound("time_is_up"), "_starOffSound", Kit.Sound("star_off"));
            GameObject bar = Kit.Ui("NoiseBar", ui, 300, 20);
            // One configuration, triggered by NoiseLimit, the same asset as the config's loose
            // condition, so the bar and that condition watch one trigger.
            LooseBar noise = Kit.Add<LooseBar>(bar, "_icon", Kit.Image("NoiseIcon", bar.transform), "_bar", Kit.Image("NoiseFill", bar.transform),
                "_particleSystem", Kit.Ui("NoiseParticles", bar.transform).AddComponent<ParticleSystem>(),
                "_configurations", new[] { Kit.Value<LooseBar.LooseBarConfiguration>("_looseTriggers", new[] { NoiseLimit },
                    "_barSprite", Kit.Sprite("noise_bar"), "_barIcon", Kit.Sprite("noise_icon"), "_particleColor", new Color(1, 0, 0)) });

            GameObject bonus = Prefab("BonusButton");
            bonus.AddComponent<Animator>();
            BonusButton button = Kit.Add<BonusButton>(bonus, "_backgroundImage", bonus.AddComponent<Image>(),
                "_image", Kit.Image("BonusFill", bonus.transform), "_activateSound", Kit.Sound("bonus_on"),
                "_deactivateSound", Kit.Sound("bonus_off"));
            // Set after Add because Wire needs button.Activate, whose target exists only once the
            // component has been added.
            Kit.Set(button, "_button", Wire(bonus, button.Activate));
            GameObject bonuses = Kit.Ui("Bonuses", ui);
            // Feast costs 1 FeastUpgrade, has a cooldown of 5 and is an active bonus of duration
            // 10 that gives 5 Food. Pantry costs 1 PantryUpgrade and gives 5 Food, leaving its
            // type, duration and cooldown at their defaults.
            Kit.Add<OnLevelBonuses>(bonuses, "_buttonPrefab", bonus, "_buttonsContainer", bonuses.transform, "_looseBar", bar,
                "_bonusDecriptions", new[]
                {
                    Kit.Private(typeof(OnLevelBonuses), "BonusDescription", "_resource", FeastUpgrade, "_resourceCount", 1, "_cooldown", 5,
                        "_bonus", Kit.Asset<Bonus>("Feast", "_type", BonusType.Active, "_duration", 10, "_resources", new[] { Has(Food, 5) }),
                        "_normalSprite", Kit.Sprite("bonus_feast"), "_disabledSprite", Kit.Sprite("bonus_feast_off")),
                    Kit.Private(typeof(OnLevelBonuses), "BonusDescription", "_resource", PantryUpgrade, "_resourceCount", 1,
                        "_bonus", Kit.Asset<Bonus>("Pantry", "_resources", new[] { Has(Food, 5) }))
                });
            return noise;
        }

        /// <summary>
        /// What the player's hover and clicks on level objects bring up, and the task feedback over them.
        /// </summary>
        private static LevelObjectSelector BuildObjectUi(Transform ui)
        {
            GameObject ring = Prefab("ContextMenuRing");
            ring.AddComponent<ContextMenuRing>();
            // Only BuildFarm and BuildFence get context buttons; each TaskIcon builds its own
            // button prefab.
            Kit.Add<LevelContextMenu>(Kit.Ui("ContextMenu", ui, 1920, 1080), "_contextMenuRingPrefab", ring,
                "_iconsForTasks", new[] { TaskIcon(BuildFarm), TaskIcon(BuildFence) });
            GameObject selector = Kit.Ui("Selector", ui);
            // One green and one red selector prefab, spawned into the Selector object itself.
            LevelObjectSelector levelObjectSelector = Kit.Add<LevelObjectSelector>(selector, "_container", selector.transform,
                "_greenSelectors", new[] { Prefab("GreenSelector", "selector_green") },
                "_redSelectors", new[] { Prefab("RedSelector", "selector_red") });
            Kit.Add<TaskMarkDrawer>(Kit.Ui("TaskMarks", ui), "_checkIcon", Prefab("CheckMark", "check"));
            // The same _dust prefab that Work places on workable objects.
            Kit.Add<DustDrawer>(Kit.Ui("Dusts", ui), "_dustPrefabs", new[] { _dust });
            GameObject progress = Prefab("WorkProgress");
            Kit.Add<WorkProgress>(progress, "_bar", Kit.Image("ProgressBar", progress.transform, Kit.Sprite("progress")));
            Kit.Add<WorkProgressDrawer>(Kit.Ui("WorkProgresses", ui), "_workProgressPrefab", progress);
            // The same _stars prefab that Work places on workable objects.
            Kit.Add<ConstructionCompleteDrawer>(Kit.Ui("StarBursts", ui), "_starPrefab", _stars);
            GameObject backpack = Prefab("BackpackValue");
            Kit.Add<ResourceValueDrawerItem>(backpack, "_text", Kit.Text("BackpackText", backpack.transform));
            Kit.Add<ResourceValueDrawer>(Kit.Ui("Backpacks", ui), "_resourceValueDrawerItemPrefab", backpack);
            GameObject warning = Prefab("Warning", "warning");
            warning.AddComponent<Animator>();
            // The warning is given PlayRadio as its restricted task, separately from the config's
            // _restrictedTasks.
            Kit.Add<TaskWarning>(Kit.Ui("TaskWarning", ui), "_warningPrefab", warning, "_restrictedTasks", new[] { PlayRadio });

            GameObject tooltip = Kit.Ui("Tooltip", ui, 300, 150);
            // The tooltip's entry types are private and nested in LevelObjectTooltip, so
            // Kit.Private needs the owner type.
            Type tooltipType = typeof(LevelObjectTooltip);
            // Only one worker image slot is built. Glyphs go in as int character codes through
            // Glyph. Task names cover every task except BuildMill.
            Kit.Add<LevelObjectTooltip>(tooltip, "_background", tooltip.AddComponent<Image>(), "_infoBackground", Kit.Sprite("tooltip_info"),
                "_alertBackground", Kit.Sprite("tooltip_alert"), "_header", Kit.Text("TooltipHeader", tooltip.transform),
                "_body", Kit.Text("TooltipBody", tooltip.transform), "_normalColor", Color.white, "_alertColor", new Color(1, 0, 0),
                "_workerImages", new[] { Kit.Image("WorkerImage", Kit.Ui("WorkerSlot", tooltip.transform).transform) },
                "_workerResourceSprites", new[]
                {
                    Kit.Private(tooltipType, "WorkerResourceSprite", "_resource", Hero, "_sprite", Kit.Sprite("worker_hero")),
                    Kit.Private(tooltipType, "WorkerResourceSprite", "_resource", Dragonfly, "_sprite", Kit.Sprite("worker_dragonfly"))
                },
                "_resourcesChars", new[] { Glyph(Food, '♥'), Glyph(Corn, '♦'), Glyph(Cheese, '♠') },
                "_resourcesNames", new[] { Kit.Private(tooltipType, "ResourceLocalizedName", "_resource", Thread, "_localeKey", "resource_thread") },
                "_taskNames", new[]
                {
                    Kit.Private(tooltipType, "TaskName", "_task", BuildFarm, "_nameKey", "task_farm"),
                    Kit.Private(tooltipType, "TaskName", "_task", BuildFence, "_nameKey", "task_fence"),
                    Kit.Private(tooltipType, "TaskName", "_task", GatherCorn, "_nameKey", "task_corn"),
                    Kit.Private(tooltipType, "TaskName", "_task", PlayRadio, "_nameKey", "task_radio")
                },
                "_givesStringLocaleKey", "tooltip_gives", "_produceStringLocaleKey", "tooltip_produces",
                "_requiresStringLocaleKey", "tooltip_requires", "_blockedStringLocaleKey", "tooltip_blocked");
            // Passed on to BuildWindows for the tutorial's _levelObjectSelector.
            return levelObjectSelector;
        }

        /// <summary>
        /// The level menu with its options, dialogs, comics, briefing, hints, and the win and loose windows.
        /// </summary>
        private static void BuildWindows(Transform ui, LooseBar noise, GameObject extras, LevelObjectSelector selector)
        {
            // Kit.Window makes the LevelMenu object and its inactive LevelMenuWindow panel. The
            // menu's own buttons go on that panel, while MenuButton sits directly on the canvas.
            LevelMenu menu = Kit.Window<LevelMenu>("LevelMenu", ui, out Transform panel);
            Wire(Kit.Ui("MenuButton", ui), menu.Show);
            Wire(Kit.Ui("ResumeButton", panel), menu.Close);
            Wire(Kit.Ui("OptionsButton", panel), menu.Options);
            Wire(Kit.Ui("RestartButton", panel), menu.Restart);
            // Each Kit.Window call overwrites panel, so each window's controls must be added
            // before the next window is made.
            Options options = Kit.Window<Options>("Options", ui, out panel);
            Kit.Set(menu, "_optionsWindow", options);
            // The toggles use the extension methods below, whose delegates target this Options
            // component.
            Kit.Set(options, "_soundSlider", Kit.Slider("SoundSlider", panel, options.OnSoundChange),
                "_musicSlider", Kit.Slider("MusicSlider", panel, options.OnMusicChange),
                "_fullscreenToggle", Kit.Toggle("FullscreenToggle", panel, onChange: options.FullscreenChanged),
                "_tutorialToggle", Kit.Toggle("TutorialToggle", panel, onChange: options.TutorialChanged),
                "_cursorToggle", Kit.Toggle("SystemCursorToggle", panel, onChange: options.CursorChanged));
            Wire(Kit.Ui("OptionsOkButton", panel), options.Close);
            Wire(Kit.Ui("OptionsDiscardButton", panel), options.Discard);

            // The dialog window is made with Kit.Ui rather than Kit.Window, and DialogsUI gets it
            // through _window.
            DialogsUI dialogs = Kit.Ui("Dialogs", ui).AddComponent<DialogsUI>();
            panel = Kit.Ui("DialogWindow", dialogs.transform, 800, 300).transform;
            var portraits = new List<Image>();
            var papers = new List<Transform>();
            var texts = new List<Text>();
            // One pass per speaker. The three lists stay parallel: index 0 is speaker A, index 1
            // is speaker B.
            foreach (string character in new[] { "A", "B" })
            {
                portraits.Add(Kit.Image("Portrait" + character, Kit.Ui("Slot" + character, panel).transform));
                papers.Add(Kit.Ui("Paper" + character, panel).transform);
                // The text goes inside the paper just added, which is the last entry of papers.
                texts.Add(Kit.Text("DialogText" + character, papers[papers.Count - 1]));
            }
            Kit.Set(dialogs, "_window", panel.gameObject, "_dialogImages", portraits, "_dialogPapers", papers, "_dialogTexts", texts);

            Comics comics = Kit.Ui("Comics", ui, 1920, 1080).AddComponent<Comics>();
            Transform page = comics.transform;
            // Full screen, with the image and three text placements that a ComicsFrame's
            // _textPosition can choose between.
            Kit.Set(comics, "_comicsImage", Kit.Image("ComicsImage", page), "_wideText", Kit.Text("ComicsWideText", page),
                "_leftText", Kit.Text("ComicsLeftText", page), "_righText", Kit.Text("ComicsRightText", page));
            Wire(Kit.Ui("ComicsNextButton", page), comics.NextComicsFrame);
            page.gameObject.SetActive(false);
            GameObject goal = Prefab("BriefingGoal");
            // A pooled goal entry that the briefing fills into its BriefingGoals container.
            Kit.Add<BriefingGoal>(goal, "_description", Kit.Text("BriefingGoalText", goal.transform));
            LevelBriefing briefing = Kit.Window<LevelBriefing>("Briefing", ui, out panel);
            // The briefing shares the one Comics component with the WinMenu.
            Kit.Set(briefing, "_briefingGoal", goal, "_levelNumber", Kit.Text("BriefingNumber", panel), "_levelName", Kit.Text("BriefingName", panel),
                "_description", Kit.Text("BriefingText", panel), "_goalsContainer", Kit.Ui("BriefingGoals", panel).transform, "_comics", comics);
            Wire(Kit.Ui("BriefingCloseButton", panel), briefing.Close);

            TutorialUI tutorial = Kit.Ui("Tutorial", ui).AddComponent<TutorialUI>();
            panel = Kit.Ui("TutorialWindow", tutorial.transform, 400, 200).transform;
            // The full-screen TutorialBack button hides the tutorial when clicked. The noise bar
            // and the extra-resources panel come from BuildHud.
            Kit.Set(tutorial, "_back", Wire(Kit.Ui("TutorialBack", tutorial.transform, 1920, 1080), tutorial.HideTutorial).gameObject,
                "_window", panel, "_text", Kit.Text("TutorialText", panel), "_noiseBar", noise.transform, "_additionalResources", extras.transform,
                "_arrows", new[]
                {
                    Kit.Image("Arrow1", tutorial.transform, Kit.Sprite("arrow")).transform,
                    Kit.Image("Arrow2", tutorial.transform, Kit.Sprite("arrow")).transform
                },
                "_levelObjectSelector", selector);

            // The panel is named "WinWindow" instead of the default "WinMenuWindow".
            WinMenu win = Kit.Window<WinMenu>("WinMenu", ui, out panel, "WinWindow");
            win.gameObject.AddComponent<Animator>();
            // The Evacuation, Hero and Mouse tags match tags given in LevelScene. The WinMenu
            // shares the comics and dialogs built above.
            Kit.Set(win, "_star1", Kit.Image("Star1", panel, Kit.Sprite("star")), "_star2", Kit.Image("Star2", panel, Kit.Sprite("star")),
                "_star3", Kit.Image("Star3", panel, Kit.Sprite("star")), "_evacuationTag", Kit.Tags("Evacuation"),
                "_heroTag", Kit.Tags("Hero"), "_mouseTag", Kit.Tags("Mouse"),
                "_friendTag", Kit.Tags("Friend"), "_girlTag", Kit.Tags("Girl"), "_axminsterTag", Kit.Tags("Axminster"),
                "_comics", comics, "_winSound", Kit.Sound("win"), "_dialogs", dialogs);
            Wire(Kit.Ui("ToMapButton", panel), win.GoToTheMap);
            GameObject fireworks = Kit.Ui("Fireworks", ui);
            Kit.Image("Firework", fireworks.transform, Kit.Sprite("firework"));
            // The fireworks sound is the only one here made with looping on.
            Kit.Add<Fireworks>(fireworks, "_fireworksSound", Kit.Sound("fireworks", true), "_dialogs", dialogs);
            LooseMenu loose = Kit.Window<LooseMenu>("LooseMenu", ui, out panel, "LooseWindow");
            // One sprite, header and description each, the same count as the noise bar's
            // configurations.
            Kit.Set(loose, "_looseBar", noise, "_sprites", new[] { Kit.Sprite("loose_noise") }, "_headers", new[] { "loose_noise_header" },
                "_descriptions", new[] { "loose_noise" }, "_image", Kit.Image("LooseImage", panel), "_header", Kit.Text("LooseHeader", panel),
                "_description", Kit.Text("LooseText", panel), "_looseSound", Kit.Sound("loose"));
            // Restart on the loose window reuses the level menu's Restart handler.
            Wire(Kit.Ui("LooseRestartButton", panel), menu.Restart);
            // Moves the comics page after every window so it is drawn on top of them.
            page.SetAsLastSibling();
        }

        /// <summary>
        /// A pooled prefab, with an image when it shows a sprite.
        /// </summary>
        private static GameObject Prefab(string name, string sprite = null)
        {
            // A 60 by 60 UI object with no parent, turned into a prefab before its components are
            // added.
            GameObject go = Host.MakePrefab(Kit.Ui(name, null, 60, 60));
            go.AddComponent<CachablePrefab>();
            if (sprite != null)
            {
                // The sprite is a blank texture named after the given string.
                go.AddComponent<Image>().sprite = Kit.Sprite(sprite);
            }
            return go;
        }

        /// <summary>
        /// A button on go wired in the prefab to onClick, with the cursor's hover report.
        /// </summary>
        private static Button Wire(GameObject go, UnityAction onClick)
        {
            Button button = go.AddComponent<Button>();
            // Persistent, so the wiring is copied with the prefab and each clone calls its own
            // component.
            Host.AddPersistentListener(button.onClick, onClick);
            // Gives the cursor its hover report for this button.
            go.AddComponent<CursorButton>();
            return button;
        }

        private static IconForTask TaskIcon(Task task)
        {
            // Names come from the task: BuildFarm gives "BuildFarmButton" and the sprites
            // "buildfarm" and "buildfarm_off".
            GameObject go = Prefab(task.name + "Button");
            ContextMenuButton button = go.AddComponent<ContextMenuButton>();
            // Set after AddComponent because Wire needs button.StartTask, whose target is this
            // component.
            Kit.Set(button, "_iconImage", Kit.Image("Icon", go.transform), "_button", Wire(go, button.StartTask));
            string icon = task.name.ToLowerInvariant();
            return Kit.Value<IconForTask>("_task", task, "_activeIcon", Kit.Sprite(icon), "_inactiveIcon", Kit.Sprite(icon + "_off"),
                "_buttonPrefab", go);
        }

        private static LevelObjectTooltip.ResourceChar Glyph(Resource resource, char glyph)
        {
            // The character is stored as its int code.
            return Kit.Value<LevelObjectTooltip.ResourceChar>("_resource", resource, "_charCode", (int)glyph);
        }

        // The toggles call the options' handlers without the value, as the scene's persistent calls do; as extension
        // methods their delegates target the Options component, so each clone calls its own.
        private static void FullscreenChanged(this Options options, bool on) => options.OnFullscreenChange();

        /// <summary>
        /// Bound to TutorialToggle in BuildWindows.
        /// </summary>
        private static void TutorialChanged(this Options options, bool on) => options.OnTutorialChange();

        /// <summary>
        /// Bound to SystemCursorToggle in BuildWindows.
        /// </summary>
        private static void CursorChanged(this Options options, bool on) => options.OnCursorChange();
    }
}
