/*
 * Drives the map scene end to end: unlocking and selecting levels, starting the chosen one, buying
 * upgrades with stars, and stepping through the intro comic. Tests start the map and often change
 * the profile directly, then reload the map so it reads the new data. They click objects by name
 * and check UI state, profile values or the active scene.
 */
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The map, the intro comics and the shop.
    /// </summary>
    public class MenuMapTests : GameTest
    {
        [Fact]
        public void MapUnlocksLevelsInTurnAndPlaysTheSelectedOne()
        {
            Start(Scenes.Map);
            Assert.True(Get<Button>("Level1Button").interactable);
            Assert.False(Get<Button>("Level2Button").interactable);
            // The debug-only GUI button unlocks one more level; the extra frame lets the map
            // refresh before the check.
            Host.DebugBuild = true;
            Host.PressGuiButton("Unlock next level");
            Host.Frame();
            Assert.True(Get<Button>("Level2Button").interactable);
            Assert.False(Get<Button>("BonusButton").interactable);

            Profile.GetLevelResult(Scenes.Level).StarsCount = 2;
            // Stars go on a level key the map does not list; the real level's 2 stars still show
            // as Flag2 after the reload.
            Profile.GetLevelResult("FakeLevel").StarsCount = 3;
            Load(Scenes.Map);
            Assert.Equal("Flag2", Get<Image>("Level1Button").sprite.name);
            // The selection marker starts on the newest unlocked level.
            Assert.Equal(Host.Find("Level2Button").transform.position, Host.Find("SelectedLevel").transform.position);
            Assert.True(Host.Find("ShopTutorial").activeSelf);
            Click("ShopTutorialCloseButton");
            // The locked bonus button leaves the selection where it was.
            Click("BonusButton");
            Assert.Equal(Host.Find("Level2Button").transform.position, Host.Find("SelectedLevel").transform.position);
            Click("Level1Button");
            Assert.Equal(Host.Find("Level1Button").transform.position, Host.Find("SelectedLevel").transform.position);
            Click("Level2Button");
            Click("PlayLevelButton");
            // Half a second covers the scene switch before the active scene is checked.
            Host.Wait(0.5f);
            Assert.Equal(MapScene.Level2, SceneManager.GetActiveScene().name);
            Assert.Equal("2", Get<Text>("LevelNum").text);
            Load(Scenes.Map);
            // Once closed, the shop tutorial is not shown again on reload.
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("ShopTutorial"));
        }

        [Fact]
        public void ShopSellsUpgradesForTheStarsLeft()
        {
            Start(Scenes.Map);
            Host.Hover(Host.Find("Shop/Pantry"));
            // With no completed level, hovering an upgrade shows no tooltip.
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("ShopTooltip"));
            Profile.GetLevelResult(Scenes.Level).Complete = true;
            Profile.GetLevelResult(Scenes.Level).StarsCount = 3;
            Profile.GetLevelResult("FakeLevel").StarsCount = 7;
            Load(Scenes.Map);
            // Spendable stars sum across level results: 3 + 7 = 10.
            Assert.Equal("10", Get<Text>("ShopStars").text);
            Assert.True(Host.Find("ShopTutorial1").activeSelf);
            Click("Shop/Woolly/BuyButton(Clone)");
            // The first Woolly level costs 3 (10 - 3 = 7) and swaps its icon from Woolly0 to
            // Woolly1.
            Assert.Equal("7", Get<Text>("ShopStars").text);
            Assert.True(Host.Find("Woolly1").activeSelf);
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("Woolly0"));
            Assert.True(Host.Find("ShopTutorial2").activeSelf);
            Click("Shop/Woolly/BuyButton(Clone)");
            // The second Woolly level costs 5 (7 - 5 = 2). Its buy button is then gone, so this is
            // the last level.
            Assert.Equal("2", Get<Text>("ShopStars").text);
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("Shop/Woolly/BuyButton(Clone)"));
            Host.Wait(2.5f);
            // The first purchase raises an achievement popup within 2.5 s.
            Assert.Equal("First Purchase", Get<Text>("NewAchievementTitle").text);

            Click("Shop/Feast/BuyButton(Clone)");
            // Feast costs 2, spending the last stars, and is stored as a persistent resource
            // count.
            Assert.Equal("0", Get<Text>("ShopStars").text);
            Assert.Equal(1, Profile.GetPersistentResourceCount(LevelScene.FeastUpgrade.name));
            Button pantry = Get<Button>("Shop/Pantry/BuyButton(Clone)");
            Assert.False(pantry.interactable);
            Click("Shop/Pantry/BuyButton(Clone)");
            // Pantry costs 4, so with 0 stars its disabled button buys nothing.
            Assert.Equal(0, Profile.GetPersistentResourceCount(LevelScene.PantryUpgrade.name));
            Host.Hover(Host.Find("Shop/Pantry"));
            Assert.Equal("Pantry", Get<Text>("TooltipTitle").text);
            Assert.Equal("4", Get<Text>("TooltipCost").text);
            Assert.Equal(200, Host.Find("ShopTooltip").transform.localPosition.x);
            Host.Leave(Host.Find("Shop/Pantry"));
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("ShopTooltip"));

            Host.DebugBuild = true;
            Host.PressGuiButton("Add 100 stars");
            Host.Frame();
            Assert.Equal("100", Get<Text>("ShopStars").text);
            // The same button object becomes interactable once stars cover its cost, so
            // affordability is re-evaluated after the star change.
            Assert.True(pantry.interactable);
        }

        [Fact]
        public void ComicsShowFrameByFrameThenClose()
        {
            Start(Scenes.Map);
            Assert.Equal("Intro1", Get<Image>("Comics").sprite.name);
            Assert.Equal("Long ago, under the old house...", Get<Text>("WideText").text);
            Click("NextFrameButton");
            Assert.Equal("The bugs lost their home.", Get<Text>("LeftText").text);
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("WideText"));
            Click("NextFrameButton");
            Assert.Equal("Let us build a new one!", Get<Text>("RightText").text);
            Click("NextFrameButton");
            // The third click closes the comic.
            Assert.Throws<System.InvalidOperationException>(() => Host.Find("Comics"));
        }
    }
}
