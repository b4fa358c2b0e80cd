/*
 * Builds the map and the shop in code. Three level buttons and a Map component tie together the
 * selected-level marker, a shop hint and the intro comics. The shop is a separate 800 by 600 root
 * holding three items. The helpers each build one piece and return its component, which Build
 * hands to Map or Shop as name and value pairs. The buy button and the buy effect become prefabs
 * once and are shared by every item, with CachablePrefab on both and a PrefabsCache object in the
 * scene.
 */
using Belmera.Common.Audio;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Zenritix.UI;
using Zenritix.UI.Map;
using Zenritix.UI.Shop;

namespace Example
{
    /// <summary>
    /// The map: level buttons, the intro comics, and the shop where stars buy upgrades.
    /// </summary>
    public static class MapScene
    {
        /// <summary>
        /// These scene names are also used by MainScene's achievement pop-up.
        /// </summary>
        public const string Level2 = "Level2";
        public const string Bonus = "Bonus";

        public static void Build()
        {
            Transform map = Kit.Ui("Map", null, 800, 600).transform;
            // The fourth argument is stored as _activeAfterLevel: Level1Button uses its own scene,
            // Level2Button uses Scenes.Level, and BonusButton uses Level2. The buttons sit at x
            // -200, 0 and 200.
            var levelButtons = new[]
            {
                LevelButton("Level1Button", map, Scenes.Level, Scenes.Level, -200),
                LevelButton("Level2Button", map, Level2, Scenes.Level, 0),
                LevelButton("BonusButton", map, Bonus, Level2, 200)
            };
            Map component = Kit.Add<Map>(map.gameObject, "_levelButtons", levelButtons,
                "_selectedLevelImage", Kit.Image("SelectedLevel", map, Kit.Sprite("SelectedLevel")),
                "_shopTutorial", Tutorial("ShopTutorial", map, "Stars buy upgrades in the shop."),
                "_startComicsFrames", new[] { Frame(1, TextPosition.Wide), Frame(2, TextPosition.Left), Frame(3, TextPosition.Right) });
            MainScene.Button("PlayLevelButton", map, component.PlayLevel);
            MainScene.Button("BackButton", map, () => SceneSingleton<SceneSwitcher>.Instance.SwitchScene(Scenes.Main));

            // The comics object starts inactive. Its text fields and next-frame button are its
            // children, so they are hidden with it.
            Image comicsImage = Kit.Image("Comics", map);
            comicsImage.gameObject.SetActive(false);
            Transform frame = comicsImage.transform;
            Comics comics = Kit.Add<Comics>(comicsImage.gameObject, "_comicsImage", comicsImage,
                "_wideText", Kit.Text("WideText", frame), "_leftText", Kit.Text("LeftText", frame), "_righText", Kit.Text("RightText", frame));
            MainScene.Button("NextFrameButton", frame, comics.NextComicsFrame);
            // A second Kit.Set links the comics to Map, because the comics object is only made
            // after Map.
            Kit.Set(component, "_comics", comics);

            Transform shop = Kit.Ui("Shop", null, 800, 600).transform;
            // The buy button is made with Kit.Button directly, so it gets no click sound.
            GameObject buyButton = Host.MakePrefab(Kit.Button("BuyButton", null).gameObject);
            Kit.Add<CachablePrefab>(buyButton);
            GameObject effect = Host.MakePrefab(Kit.Obj("BuyEffect"));
            Kit.Add<Animator>(effect);
            Kit.Add<CachablePrefab>(effect);
            AudioData sound = Kit.Sound("Purchase");
            // The feast and the pantry are the bonuses the level offers once bought.
            ShopItem woolly = ShopItem("Woolly", Kit.Asset<Resource>("Woolly"), shop, -300, "", buyButton, effect, sound, 3, 5);
            ShopItem feast = ShopItem("Feast", LevelScene.FeastUpgrade, shop, 0, "", buyButton, effect, sound, 2);
            ShopItem pantry = ShopItem("Pantry", LevelScene.PantryUpgrade, shop, 350, Scenes.Level, buyButton, effect, sound, 4);
            // Woolly is passed twice: in _shopItems and again on its own as _wollyItem.
            Kit.Add<Shop>(shop.gameObject, "_shopItems", new[] { woolly, feast, pantry }, "_wollyItem", woolly,
                "_shopTutorial1", Tutorial("ShopTutorial1", shop, "Hover an item to see what it costs."),
                "_shopTutorial2", Tutorial("ShopTutorial2", shop, "Each upgrade helps in every level."));
            Kit.Add<ShopStars>(Kit.Text("ShopStars", shop).gameObject);
            GameObject tooltip = Kit.Ui("ShopTooltip", shop, 200, 80);
            Kit.Add<ShopTooltip>(tooltip, "_title", Kit.Text("TooltipTitle", tooltip.transform),
                "_description", Kit.Text("TooltipText", tooltip.transform), "_cost", Kit.Text("TooltipCost", tooltip.transform));
            Kit.Add<PrefabsCache>(Kit.Obj("PrefabsCache"));
            // The pop-up gets a null parent, since the map scene passes no canvas to it.
            MainScene.NewAchievementPopUp(null);
        }

        private static LevelButton LevelButton(string name, Transform parent, string level, string afterLevel, float x)
        {
            // The image starts with Flag0. Flag1 to Flag3 are passed to LevelButton, which is
            // added after a Button on the same object.
            Image flag = Kit.Image(name, parent, Kit.Sprite("Flag0"));
            flag.transform.localPosition = new Vector3(x, 0, 0);
            Kit.Add<Button>(flag.gameObject);
            return Kit.Add<LevelButton>(flag.gameObject, "_levelScene", Kit.Scene(level), "_activeAfterLevel", Kit.Scene(afterLevel),
                "_flag1", Kit.Sprite("Flag1"), "_flag2", Kit.Sprite("Flag2"), "_flag3", Kit.Sprite("Flag3"));
        }

        private static ComicsFrame Frame(int number, TextPosition position)
        {
            // For number 2 this gives sprite Intro2 and key comics_intro_2.
            return Kit.Value<ComicsFrame>("_sprite", Kit.Sprite("Intro" + number),
                "_localizationKey", "comics_intro_" + number, "_textPosition", position);
        }

        /// <summary>
        /// A hint shown by the map or the shop, hidden until then and by its close button.
        /// </summary>
        private static GameObject Tutorial(string name, Transform parent, string text)
        {
            GameObject tutorial = Kit.Text(name, parent, text).gameObject;
            tutorial.SetActive(false);
            // The close button is a child of the hint, so it shows and hides with it. The lambda
            // captures the local tutorial.
            MainScene.Button(name + "CloseButton", tutorial.transform, () => tutorial.SetActive(false));
            return tutorial;
        }

        /// <summary>
        /// An item with one upgrade level per cost; each level shows its own look once bought.
        /// </summary>
        private static ShopItem ShopItem(string name, Resource resource, Transform shop, float x, string afterLevel, GameObject buyButton, GameObject effect,
            AudioData sound, params int[] costs)
        {
            GameObject item = Kit.Ui(name, shop);
            item.transform.localPosition = new Vector3(x, 0, 0);
            // descriptions is typed object[], because the description type is reached by its name
            // through Kit.Private.
            var descriptions = new object[costs.Length];
            for (int i = 0; i < costs.Length; i++)
            {
                GameObject look = Kit.Image(name + (i + 1), item.transform, Kit.Sprite(name + (i + 1))).gameObject;
                look.SetActive(false);
                // For Woolly with costs 3 and 5, this makes look Woolly1 with cost 3 and key
                // shop_woolly_1, and Woolly2 with cost 5 and key shop_woolly_2. Both looks share
                // title key shop_woolly and start inactive.
                descriptions[i] = Kit.Private(typeof(ShopItem), "ShopItemDescription", "_itemGameObject", look, "_cost", costs[i],
                    "_title", "shop_" + name.ToLower(), "_description", "shop_" + name.ToLower() + "_" + (i + 1));
            }
            // The look named with 0, such as Woolly0, is made after the loop and passed as
            // _initialItemGameObject.
            return Kit.Add<ShopItem>(item, "_buyButtonPrefab", buyButton, "_effectPrefab", effect, "_buyButtonPosition", new Vector3(0, -40, 0),
                "_itemResource", resource, "_descriptions", descriptions, "_sound", sound,
                "_initialItemGameObject", Kit.Image(name + "0", item.transform, Kit.Sprite(name + "0")).gameObject,
                "_activeAfterLevel", Kit.Scene(afterLevel));
        }
    }
}
