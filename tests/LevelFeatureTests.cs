/*
 * Plays level 1 of the example one feature at a time and checks what the player would see. Each
 * test enters the level through GameTest.Start, which boots the splash scene and the profile
 * first, or through the LevelTest helpers such as Play. It then drives input with Host calls,
 * Click (which also runs one frame) and Cheat, and reads results back from found objects: text,
 * sprite names, fill amounts, animator flags and whether an object Shows. Each test resets the
 * host and uses its own home folder, so no test depends on another's profile or order.
 */
using System.Linq;
using Belmera.Common.Localization;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zenritix.Level;
using Zenritix.Level.Dialogs;
using Zenritix.Level.LevelObjectUI.ContextMenu;
using Zenritix.Level.Tutorial;
using Zenritix.UI;

namespace Tests
{
    /// <summary>
    /// The level's features, one test each, played through level 1.
    /// </summary>
    public class LevelFeatureTests : LevelTest
    {
        [Fact]
        public void BriefingAfterTheComicHoldsTheMouseUntilClosed()
        {
            Start(Scenes.Level);
            // Start runs only two frames of the level, so the comic is still up before any click.
            Assert.Equal("Winter is coming to the yard...", Get<Text>("ComicsWideText").text);
            Assert.False(Shows("BriefingWindow"));
            Click("ComicsNextButton");
            Host.Wait(0.2f);
            Assert.Equal(LocalizationManager.Instance.GetString("level_prefix") + " 1", Get<Text>("BriefingNumber").text);
            Assert.Equal("The Yard", Get<Text>("BriefingName").text);
            Assert.Equal("Build the cheese farm and gather corn, but keep the noise down.", Get<Text>("BriefingText").text);
            // The goal texts are read in child order, so this also fixes that the corn goal comes
            // before the farm.
            Assert.Equal(new[] { "Gather 10 corn.", "Build the cheese farm." }, Host.Find("BriefingGoals").GetComponentsInChildren<Text>().Select(t => t.text));
            // While the briefing is open the mouse is held, so a press on the farm site must open
            // no context ring.
            Down("FarmSite");
            Assert.False(Shows("ContextMenuRing(Clone)"));
            Click("BriefingCloseButton");
            Assert.False(Level.IgnoreMouse);
            // The first dialog line appears only after a short wait once the briefing is closed.
            Host.Wait(0.3f);
            Assert.Equal("What a mess! Let us build a farm before winter.", Get<Text>("DialogTextA").text);
        }

        [Fact]
        public void GoalRowsAreMarkedWhileTheirConditionsHold()
        {
            Play();
            // There are two rows, in briefing order: row 0 is the corn goal and row 1 is the farm.
            Animator[] rows = Host.Find("Goals").GetComponentsInChildren<Animator>();
            Assert.Equal(2, rows.Length);
            Cheat("Corn");
            Assert.True(rows[0].GetBool("GoalComplete"));
            Assert.False(rows[1].GetBool("GoalComplete"));
            Assert.Contains("goal_complete", Host.PrintScreen());
            // The Garbage cheat breaks the corn goal again and row 0 loses its mark, so marks
            // follow the current condition rather than latching once reached.
            Cheat("Garbage");
            Assert.False(rows[0].GetBool("GoalComplete"));
        }

        [Fact]
        public void CountersFollowResourcesAndExtraOnesShowAboveZero()
        {
            Play();
            // The first ResourceIndicator under the panel is the food counter, and the level
            // starts with 10 food.
            Text food = Host.Find("ResourcePanel").GetComponentInChildren<ResourceIndicator>().GetComponent<Text>();
            Assert.Equal("10", food.text);
            Assert.False(Shows("ExtraResource(Clone)"));
            Cheat("Thread");
            Assert.Equal("10", Get<Text>("ExtraCount").text);
            // The extra counter appears only once its amount is above zero; the Thread cheat gives
            // 10 thread.
            Assert.Equal("thread", Get<Image>("ExtraImage").sprite.name);
            Down("Radio");
            // The radio costs 6 food: 10 − 6 = 4.
            Assert.Equal("4", food.text);
            Down("FarmSite");
            // Building the fence spends the thread, so the count is back at zero and the extra
            // counter hides again.
            Click("BuildFenceButton(Clone)");
            Assert.False(Shows("ExtraResource(Clone)"));
        }

        [Fact]
        public void RingOffersTheStatesTasksAndTheDragonflyMustBeIdle()
        {
            Play();
            int shown = 0;
            // The FarmShown trigger of the BuildFarm task is counted, so the test can check that
            // it fires exactly once when the ring opens.
            Kit.Asset<ContextMenuButtonTrigger>("FarmShown", "_targetTask", LevelScene.BuildFarm).Listen(() => shown++);
            Down("FarmSite");
            // In its current state the farm site offers two tasks, hence two buttons under the
            // ring.
            Assert.Equal(2, Host.Find("ContextMenuRing(Clone)").transform.childCount);
            Assert.Equal(1, shown);
            // The two buttons are fanned symmetrically about the vertical, at +30 and −30 (330)
            // degrees, compared to three decimals.
            Assert.Equal(30f, Host.Find("BuildFarmButton(Clone)").transform.eulerAngles.z, 3);
            Assert.Equal(330f, Host.Find("BuildFenceButton(Clone)").transform.eulerAngles.z, 3);
            WorkComponent farm = Get<WorkComponent>("FarmSite");
            Click("BuildFenceButton(Clone)");
            // The fence needs thread, which the level does not start with, so its button starts no
            // task.
            Assert.Null(farm.CurrentTask);
            Click("BuildFarmButton(Clone)");
            // The farm task occupies the hero, so the next task must go to the Dragonfly.
            Assert.Equal(LevelScene.BuildFarm, farm.CurrentTask.Task);
            Host.Wait(0.2f);
            Down("CornField");
            // The press on the corn field hands that task to the idle Dragonfly, which turns Busy,
            // and no ring is left open.
            Assert.Equal("Busy", Get<LevelObject>("Dragonfly").CurrentStateName);
            Assert.False(Shows("ContextMenuRing(Clone)"));
            Down("CornField");
            // A second press finds the Dragonfly busy and answers with the localized busy tooltip
            // instead.
            Assert.Equal(LocalizationManager.Instance.GetString("tooltip_dragonfly_busy"), Get<Text>("TooltipBody").text);
        }

        [Fact]
        public void TooltipColoursCostsByAvailabilityAndTellsWhatObjectsGive()
        {
            Play();
            Host.MouseEnter(Host.Find("Radio"));
            // Costs are white when affordable: 10 food covers the radio's 6.
            Assert.Contains("<color=#FFFFFFFF>6</color>", Get<Text>("TooltipBody").text);
            Down("Radio");
            // After buying the radio only 4 food is left, so the same 6 turns red.
            Assert.Contains("<color=#FF0000FF>6</color>", Get<Text>("TooltipBody").text);
            Host.MouseEnter(Host.Find("FarmSite"));
            Assert.Equal("Farm site", Get<Text>("TooltipHeader").text);
            // The farm site costs 5, which is also more than the 4 left, so its cost is red too.
            Assert.Contains("<color=#FF0000FF>5</color>♥", Get<Text>("TooltipBody").text);
            Assert.Equal("worker_hero", Get<Image>("WorkerImage").sprite.name);
            Cheat("Food");
            // After the Food cheat the 5 is white again, so the colour is worked out anew from the
            // current stock.
            Assert.Contains("<color=#FFFFFFFF>5</color>♥", Get<Text>("TooltipBody").text);
            Host.MouseEnter(Host.Find("CornField"));
            // Objects that yield resources list them under Gives:, while one that produces over
            // time uses Produces:, with spaces around the number.
            Assert.Equal("<color=#FFFFFFFF>Gives:</color>\n<color=#FFFFFFFF>5</color>♦", Get<Text>("TooltipBody").text);
            Host.MouseEnter(Host.Find("Anthill"));
            Assert.Equal("<color=#FFFFFFFF>Produces:</color>\n <color=#FFFFFFFF>5</color> ♦", Get<Text>("TooltipBody").text);
            Host.MouseEnter(Host.Find("Cockroach"));
            Assert.Equal("Cockroach", Get<Text>("TooltipHeader").text);
            // MouseExit on the anthill, not on the cockroach entered last, is enough to hide the
            // tooltip.
            Host.MouseExit(Host.Find("Anthill"));
            Assert.False(Shows("Tooltip"));
        }

        [Fact]
        public void SelectorIsGreenOverARunnableTaskAndRedWhileBlocked()
        {
            Play();
            GameObject farm = Host.Find("FarmSite");
            Host.MouseEnter(farm);
            // The green selector is placed at the hovered object's position.
            Assert.Equal(farm.transform.position, Host.Find("GreenSelector(Clone)").transform.position);
            // A cockroach inside the farm site's trigger blocks its task: the selector turns red
            // and a press opens no ring until the cockroach leaves.
            Host.TriggerEnter(farm, Collider("Cockroach"));
            Assert.False(Shows("GreenSelector(Clone)"));
            Assert.True(Shows("RedSelector(Clone)"));
            Down("FarmSite");
            Assert.False(Shows("ContextMenuRing(Clone)"));
            Host.TriggerExit(farm, Collider("Cockroach"));
            Assert.True(Shows("GreenSelector(Clone)"));
            Host.MouseExit(farm);
            Assert.False(Shows("GreenSelector(Clone)"));
            // After the radio only 4 food is left, below the farm's cost of 5, so the selector is
            // red even without a cockroach.
            Down("Radio");
            Host.MouseEnter(farm);
            Assert.True(Shows("RedSelector(Clone)"));
            Host.MouseExit(farm);
            // Without a work waypoint the ring ignores clicks, so the idle Dragonfly's task is not runnable here.
            UnityEngine.Object.Destroy(Get<WorkWaypointComponent>("CornField"));
            Host.Wait(11);
            Host.MouseEnter(Host.Find("CornField"));
            Assert.True(Shows("RedSelector(Clone)"));
        }

        [Fact]
        public void TaskShowsMarkDustProgressStarsAndTheCarriedValue()
        {
            Play();
            Down("FarmSite");
            // Host.Click is used without the Click helper's extra frame, so the check mark can be
            // seen in the frame the task is accepted; it is gone one Host.Frame later.
            Host.Click(Host.Find("BuildFarmButton(Clone)"));
            Assert.True(Shows("CheckMark(Clone)"));
            Assert.Equal(new Vector3(-3, 0.5f, 0), Host.Find("Dust(Clone)").transform.position);
            Host.Frame();
            Assert.False(Shows("CheckMark(Clone)"));
            Host.Wait(2f);
            // The bar is half full at 2 seconds, which puts the task at about 4 seconds; the
            // assertion rounds to one decimal.
            Assert.Equal(0.5f, Get<Image>("ProgressBar").fillAmount, 1);
            Host.Wait(2.1f);
            // By 4.1 seconds the task is done: the dust and progress are gone, stars pop above the
            // site and the backpack shows one carried ♠.
            Assert.False(Shows("Dust(Clone)"));
            Assert.False(Shows("WorkProgress(Clone)"));
            Assert.Equal(new Vector3(-3, 2, 0), Host.Find("WorkStars(Clone)").transform.position);
            Assert.Equal("1♠", Get<Text>("BackpackText").text);
            Assert.Contains("work_done", Host.PrintScreen());
        }

        [Fact]
        public void CursorFollowsTasksAndButtonsUnlessTheSystemOneIsAsked()
        {
            Play();
            // Cursor() names the current cursor; for task and button cursors the test checks only
            // that they differ from the normal one.
            string normal = Cursor();
            Host.MouseEnter(Host.Find("FarmSite"));
            Assert.NotEqual(normal, Cursor());
            Host.MouseExit(Host.Find("FarmSite"));
            Assert.Equal(normal, Cursor());
            Host.Hover(Host.Find("MenuButton"));
            Assert.NotEqual(normal, Cursor());
            Click("MenuButton");
            Click("OptionsButton");
            // Once the system cursor is chosen in the options it stays, even over a task.
            Click("SystemCursorToggle");
            Assert.Equal("system", Cursor());
            Host.MouseEnter(Host.Find("FarmSite"));
            Assert.Equal("system", Cursor());
        }

        [Fact]
        public void WarningComesOverARunnableTaskOnceStarted()
        {
            Play();
            Host.Wait(1f);
            // With no task started, no warning appears even after a second.
            Assert.False(Shows("Warning(Clone)"));
            Down("CornField");
            Host.Frame();
            GameObject warning = Host.Find("Warning(Clone)");
            // Once the corn field task is under way, the warning is made a child of FarmSite, the
            // task that can still run.
            Assert.Equal("FarmSite", warning.transform.parent.name);
            Assert.True(warning.GetComponent<Animator>().GetBool("Show"));
            Host.Wait(4.5f);
            Assert.False(Shows("Warning(Clone)"));
            // The warning hides within 4.5 seconds and shows again within the next 6, so it comes
            // back while the task stays runnable.
            Host.Wait(6f);
            Assert.True(Shows("Warning(Clone)"));
        }

        [Fact]
        public void TimerDropsStarsAtTheirTimesAndWarnsAtTheEnd()
        {
            Play();
            // Hard mode is set before the farm is built, and the star times below are counted from
            // that point.
            Profile.GameMode = (int)ZenritixGameMode.Hard;
            Down("FarmSite");
            Click("BuildFarmButton(Clone)");
            Animator[] stars = Host.Find("TimerBar").GetComponentsInChildren<Animator>();
            // The first star is still up at 59.5 seconds and gone by 60.5, so it falls at about
            // one minute, when the bar is about half full.
            Host.Wait(59.5f, 0.1f);
            Assert.False(stars[0].GetCurrentAnimatorStateInfo(0).IsName("Disappear"));
            Host.Wait(1f, 0.1f);
            Assert.True(stars[0].GetCurrentAnimatorStateInfo(0).IsName("Disappear"));
            Assert.Equal(0.5f, Get<Image>("TimerBar").fillAmount, 1);
            Assert.DoesNotContain("time_is_up", Host.PrintScreen());
            // The second star falls by about 91 seconds, and only then does time_is_up show on
            // screen.
            Host.Wait(30.5f, 0.1f);
            Assert.True(stars[1].GetCurrentAnimatorStateInfo(0).IsName("Disappear"));
            Assert.Contains("time_is_up", Host.PrintScreen());
        }

        [Fact]
        public void WinWaitsForBothHeroesThenSavesStarsAndGoesToTheMap()
        {
            Play();
            // Cheating both goals wins the level.
            Cheat("Cheese");
            Cheat("Corn");
            Host.Wait(0.3f);
            Click("BlackRect");
            Host.TriggerEnter(Host.Find("Hero"), Collider("EvacuationPoint"));
            Host.Wait(0.3f);
            // With only the hero at the evacuation point the win window still waits; the mouse
            // arriving completes the win.
            Assert.False(Shows("WinWindow"));
            Host.TriggerEnter(Host.Find("Mouse"), Collider("EvacuationPoint"));
            Host.Wait(0.3f);
            Assert.True(Shows("Star3"));
            Assert.True(Shows("Firework"));
            Assert.True(Profile.GetLevelResult(Scenes.Level).Complete);
            // Three stars are saved to the profile under the level's scene name.
            Assert.Equal(3, Profile.GetLevelResult(Scenes.Level).StarsCount);
            Click("ToMapButton");
            Assert.Equal("The farm stands and the camp is safe.", Get<Text>("ComicsLeftText").text);
            Click("ComicsNextButton");
            Host.Wait(0.2f);
            Assert.Equal(Scenes.Map, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void NoiseBarFillsAndTheLossPausesTheLevel()
        {
            Play();
            Down("Radio");
            Host.Wait(1.5f);
            // One radio fills the noise bar halfway in 1.5 seconds, checked to two decimals.
            Assert.Equal(0.5f, Get<Image>("NoiseFill").fillAmount, 2);
            Assert.False(Shows("LooseWindow"));
            // A second radio needs the Food cheat, because only 4 food is left after the first;
            // its noise ends the level as lost.
            Cheat("Food");
            Down("Radio");
            Host.Wait(1.5f);
            Assert.Equal("Too loud!", Get<Text>("LooseHeader").text);
            Assert.Equal("loose_noise", Get<Image>("LooseImage").sprite.name);
            // The loss window shows the noise reason through its header and sprite, and the level
            // stays paused.
            Assert.True(Level.Paused);
        }

        [Fact]
        public void LevelMenuPausesOpensOptionsAndRestarts()
        {
            Play();
            Click("MenuButton");
            Assert.True(Level.Paused);
            Click("OptionsButton");
            Host.Wait(0.2f);
            // The options window replaces the menu, and closing it leaves the level paused until
            // Resume is clicked.
            Assert.False(Shows("LevelMenuWindow"));
            Click("OptionsOkButton");
            Host.Wait(0.2f);
            Assert.True(Level.Paused);
            Click("ResumeButton");
            Assert.False(Level.Paused);
            Belmera.Game.Level.Level before = Level;
            Click("MenuButton");
            Click("RestartButton");
            Host.Wait(0.2f);
            // Restart builds a new Level object and begins again at the comic.
            Assert.NotSame(before, Level);
            Assert.True(Shows("ComicsNextButton"));
        }

        [Fact]
        public void DialogPausesTheLevelUntilTheBackgroundIsClicked()
        {
            Start(Scenes.Level);
            int events = 0;
            Kit.Asset<DialogTrigger>("FirstDialog", "_dialogIndex", 0).Listen(() => events++);
            Click("ComicsNextButton");
            Click("BriefingCloseButton");
            Host.Wait(0.3f);
            Assert.True(Level.Paused);
            Assert.Equal("a_1", Get<Image>("PortraitA").sprite.name);
            Assert.False(Shows("PortraitB"));
            // One event is counted when the dialog opens and one more when the BlackRect click
            // closes it.
            Assert.Equal(1, events);
            Click("BlackRect");
            Assert.False(Level.Paused);
            Assert.False(Shows("DialogWindow"));
            Assert.Equal(2, events);
        }

        [Fact]
        public void HintsPointByTagsWhenTheProfileWantsThem()
        {
            Play();
            Assert.False(Shows("TutorialWindow"));
            // Setting the tutorial resource to 1 on the profile turns hints on from here, without
            // reloading the level.
            Profile.SavePersistentResourceCount("tutorial", 1);
            int hidden = 0;
            Kit.Asset<TutorialTrigger>("FarmHint", "_tutorialIndex", 1).Listen(() => hidden++);
            Down("FarmSite");
            Assert.Equal("Build the farm here.", Get<Text>("TutorialText").text);
            Vector3 button = Host.Find("BuildFarmButton(Clone)").transform.position;
            // Arrow1 is placed at a fixed offset of (-1.1, 1.2, 0) from the tagged button.
            Assert.Equal(button + new Vector3(-1.1f, 1.2f, 0), Host.Find("Arrow1").transform.position);
            Click("TutorialBack");
            Assert.False(Shows("TutorialWindow"));
            // Two FarmHint events have fired by the time the window is closed.
            Assert.Equal(2, hidden);
            Cheat("Thread");
            Assert.Equal("Thread! Extra resources show up here.", Get<Text>("TutorialText").text);
            // The thread hint turns its arrow to point another way, rotated 90 degrees.
            Assert.Equal(90f, Host.Find("Arrow1").transform.localEulerAngles.z, 3);
        }

        [Fact]
        public void BoughtBonusesSwitchOnOrGetACooldownButton()
        {
            Start(Scenes.Level);
            Profile.SavePersistentResourceCount("FeastUpgrade", 1);
            Profile.SavePersistentResourceCount("PantryUpgrade", 1);
            // Both upgrades are bought first, and the level is then loaded again so that they
            // apply from its start.
            Load(Scenes.Level);
            Begin();
            // Food starts at 15 instead of 10.
            Assert.Equal(15, Count(LevelScene.Food));
            Button bonus = Get<Button>("BonusButton(Clone)");
            Assert.False(bonus.interactable);
            Down("FarmSite");
            Click("BuildFarmButton(Clone)");
            Host.Wait(5.1f);
            // The bonus button becomes usable about 5 seconds after the farm task is ordered.
            Assert.True(bonus.interactable);
            Click("BonusButton(Clone)");
            // Trace: 15 − 5 for the farm leaves 10, and the bonus adds 5 back to make 15; after
            // its 10 seconds those 5 are taken away, leaving 10, and the button turns off at once.
            Assert.Equal(15, Count(LevelScene.Food));
            Assert.False(bonus.interactable);
            Host.Wait(10.1f);
            Assert.Equal(10, Count(LevelScene.Food));
        }

        [Fact]
        public void CockroachLosesABarPerHitThenDies()
        {
            Play();
            AudioSource sound = Get<AudioSource>("Cockroach");
            Down("Cockroach");
            // Each hit hides the top bar: one hit leaves Bar1 and Bar2, three hits leave none, and
            // the clip switches from kick to death.
            Assert.True(Shows("Bar2"));
            Assert.False(Shows("Bar3"));
            Assert.Equal("kick", sound.clip.name);
            Down("Cockroach");
            Down("Cockroach");
            Assert.False(Shows("Bar1"));
            Assert.Equal("death", sound.clip.name);
            Assert.True(sound.isPlaying);
        }

        [Fact]
        public void HeroDustTakesTheLevelsColours()
        {
            Start(Scenes.Level);
            ParticleSystem.MinMaxGradient sands = Get<ParticleSystem>("Sands").main.startColor;
            // The particle start colours come from Config.HeroDustColors, as the minimum and
            // maximum of the gradient.
            Assert.Equal(Config.HeroDustColors.SandsColor1, sands.colorMin);
            Assert.Equal(Config.HeroDustColors.SandsColor2, sands.colorMax);
            Assert.Equal(Config.HeroDustColors.CloudsColor2, Get<ParticleSystem>("Clouds").main.startColor.colorMax);
        }

        [Fact]
        public void PickupFliesToTheStorageWaypointGrowing()
        {
            Start(Scenes.Level);
            Transform pickup = Host.Find("Pickup").transform;
            Host.Wait(0.5f);
            // Partway through the flight the icon rises above its resting position, and at the end
            // it is back at zero.
            Assert.True(Host.Find("PickupIcon").transform.localPosition.y > 0);
            Host.Wait(0.8f);
            // After 1.3 seconds the pickup sits at the storage waypoint at (-5, 2, 0), grown to a
            // scale of 0.8.
            Assert.Equal(new Vector3(-5, 2, 0), pickup.position);
            Assert.Equal(0.8f, pickup.localScale.x, 3);
            Assert.Equal(Vector3.zero, Host.Find("PickupIcon").transform.localPosition);
        }
    }
}
