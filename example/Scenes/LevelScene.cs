/*
 * Builds a level scene in code: a camera, a Level object, a two-point road and the level objects.
 * The Level object carries ZenritixLevel with its config, TaskManager and PrefabsCache. The level
 * objects' states, tasks and work rewards produce the resources that the config's goals watch. The
 * static Resource, WorkerResource and Task assets are created once, when the class is first used.
 * Every build and the UI half of this class then refer to that same asset for each. Build calls
 * BuildPrefabs before any Work call and builds the UI prefab last.
 */
using System.Collections.Generic;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.AudioComponent;
using Belmera.Game.LevelObject.Components.Health;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Tooltip;
using Belmera.Game.LevelObject.Components.Tween;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.LevelObject.Components.Work.Waypoint;
using Belmera.Game.Resources;
using Belmera.Game.Road;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using UnityEngine;
using UnityEngine.Hosting;
using Zenritix.Level;
using Zenritix.Level.Dialogs;
using Zenritix.Level.LevelObjectUI.ContextMenu;
using Zenritix.Level.Tutorial;
using Zenritix.UI;

namespace Example
{
    /// <summary>
    /// Level 1: build the cheese farm (Hero) and let the Dragonfly gather 10 corn, without making 10 noise
    /// (the Radio); then both heroes go to the evacuation point. The level UI is a prefab (LevelSceneUI.cs).
    /// Level 2 and the bonus level are the same level under their own scene names and numbers.
    /// </summary>
    public static partial class LevelScene
    {
        // Assets shared with the application-wide managers (CursorManager's task lists) and the shop (bonus upgrades).
        public static readonly Resource Food = Kit.Asset<Resource>("Food"), Garbage = Kit.Asset<Resource>("Garbage"),
            Thread = Kit.Asset<Resource>("Thread"), Cheese = Kit.Asset<Resource>("Cheese"), Corn = Kit.Asset<Resource>("Corn"),
            Noise = Kit.Asset<Resource>("Noise"), FeastUpgrade = Kit.Asset<Resource>("FeastUpgrade"),
            PantryUpgrade = Kit.Asset<Resource>("PantryUpgrade");

        /// <summary>
        /// Workers are resources too: the config starts each level with one Hero and one Dragonfly,
        /// and tasks spend them as costs.
        /// </summary>
        public static readonly WorkerResource Hero = Kit.Asset<WorkerResource>("Hero"), Dragonfly = Kit.Asset<WorkerResource>("Dragonfly");

        /// <summary>
        /// Costs follow as resource/count pairs. BuildFarm costs 5 Food and 1 Hero, BuildFence 10
        /// Thread, GatherCorn 1 Dragonfly and PlayRadio 6 Food. BuildMill costs nothing.
        /// </summary>
        public static readonly Task BuildFarm = NewTask("BuildFarm", Food, 5, Hero, 1), BuildFence = NewTask("BuildFence", Thread, 10),
            BuildMill = NewTask("BuildMill"), GatherCorn = NewTask("GatherCorn", Dragonfly, 1), PlayRadio = NewTask("PlayRadio", Food, 6);

        /// <summary>
        /// Kept in a field because each Reaches call makes a new asset. The config's loose
        /// condition and the noise bar's configuration both need this one trigger.
        /// </summary>
        private static readonly ResourceValueTrigger NoiseLimit = Reaches(Noise, 10);

        public static void Build(string number)
        {
            // Must come first: Work, below, places the _dust and _stars prefabs that BuildPrefabs
            // assigns. Without this call those fields would still be unset.
            BuildPrefabs();
            Kit.Add<Camera>(Kit.Obj("MainCamera"));
            GameObject level = Kit.Obj("Level");
            Kit.Add<ZenritixLevel>(level, "_levelConfig", Config(number));
            level.AddComponent<TaskManager>();
            level.AddComponent<PrefabsCache>();
            // The "Evacuation" tag matches the WinMenu's _evacuationTag, and "Storage" is the tag
            // the pickup's ResourceTween looks for.
            Kit.Add<Road>(level, "_waypoints", new[] { Point(8, 0, "Evacuation"), Point(-5, 2, "Storage") });

            // Running any of the Empty state's three tasks leads to the Farm state. The Farm
            // state's reward of 1 Cheese is exactly what the farm goal, Reaches(Cheese, 1), waits
            // for.
            GameObject farm = Thing("FarmSite", -3, 1, "FarmSite", State("Empty", new[] { BuildFarm, BuildFence, BuildMill }, "Farm"), State("Farm"));
            Work(farm, 4, "Farm", Has(Cheese, 1));
            Tip(farm, "Empty", "task", "tooltip_farm");
            // Its Ripe reward of 5 Corn is half the corn goal of 10. The same amount fires the
            // "dialog_corn" trigger Reaches(Corn, 5).
            GameObject field = Thing("CornField", 3, 1, "CornField", State("Ripe", new[] { GatherCorn }));
            Work(field, 3, "Ripe", Has(Corn, 5));
            Tip(field, "Ripe", "give", "tooltip_corn");
            // The Radio's reward is 5 Noise, half of NoiseLimit's 10.
            Work(Thing("Radio", 0, -2, "Radio", State("Off", new[] { PlayRadio })), 1, "Off", Has(Noise, 5));

            GameObject cockroach = Thing("Cockroach", 5, -2, "Cockroach", State("Alive"));
            // 30 health at 10 damage per click makes three clicks, the same count as the three
            // bars given to CockroachHealth below.
            Kit.Add<HealthComponent>(cockroach, "_health", 30, "_clickDamage", 10);
            Kit.Add<AudioComponent>(cockroach, "_audioSource", cockroach.AddComponent<AudioSource>());
            Tip(cockroach, "Alive", "description", "cockroach_tooltip");
            GameObject bars = Kit.Obj("CockroachHealth", cockroach.transform);
            Kit.Add<CockroachHealth>(bars, "_healthComponent", cockroach.GetComponent<HealthComponent>(), "_kickSound", Kit.Sound("kick"),
                "_deathSound", Kit.Sound("death"),
                "_healthBars", new[] { Kit.Obj("Bar1", bars.transform), Kit.Obj("Bar2", bars.transform), Kit.Obj("Bar3", bars.transform) });

            GameObject hero = Thing("Hero", -6, -1, "Hero", State("Idle"), State("Busy"));
            // "Busy" must match one of the state names declared just above for the runner to have
            // a state to switch to.
            Kit.Add<RunnerComponent>(hero, "_worker", Hero, "_busyState", "Busy");
            GameObject dust = Kit.Obj("HeroDust", hero.transform);
            Kit.Add<HeroDust>(dust, "_clouds", Kit.Obj("Clouds", dust.transform).AddComponent<ParticleSystem>(),
                "_sands", Kit.Obj("Sands", dust.transform).AddComponent<ParticleSystem>());
            // The Mouse gets no runner; its "Mouse" tag matches the WinMenu's _mouseTag.
            Thing("Mouse", -7, -1, "Mouse", State("Idle"));
            Kit.Add<RunnerComponent>(Thing("Dragonfly", 4, 3, "Dragonfly", State("Idle"), State("Busy")), "_worker", Dragonfly, "_busyState", "Busy");

            // A template for the anthill's produced object. Like the corn field, its Idle state
            // offers GatherCorn and rewards 5 Corn.
            GameObject ant = Thing("Ant", 0, 0, "Ant", State("Idle", new[] { GatherCorn }));
            Work(ant, 3, "Idle", Has(Corn, 5));
            GameObject anthill = Thing("Anthill", -1, 3, "Anthill", State("Idle"));
            // The produced object is the prefab that Host.MakePrefab returns for the ant above.
            Kit.Add<ObjectProducerComponent>(anthill,
                "_producedObjects", new[] { Kit.Value<ProducedObjectDescription>("_producedObject", Host.MakePrefab(ant)) });
            Tip(anthill, "Idle", "produce", "tooltip_anthill");

            GameObject pickup = Kit.Obj("Pickup");
            Kit.Obj("PickupIcon", pickup.transform);
            // The tween looks for the nearest "Storage" waypoint, which is the road's point at
            // (-5, 2).
            Kit.Add<TweenComponent>(pickup, "_tween", Kit.Asset<ResourceTween>("ToStorage", "_nearestWaypointTags", Kit.Tags("Storage")));
            // Placed at (8, 0, 0), the same spot as the road's Evacuation waypoint.
            Kit.Obj("EvacuationPoint").AddComponent<Collider>().transform.position = new Vector3(8, 0, 0);
            // The UI prefab is built last, after all the level assets it refers to exist.
            Kit.Add<LevelUILoader>(Kit.Obj("LevelUILoader"), "_prefabForUi", BuildUi());
        }

        /// <summary>
        /// Levels start with 10 Food and one of each worker; everything else starts at 0. 10 Food
        /// covers BuildFarm's 5, while BuildFence's 10 Thread has to be earned. The number goes
        /// into the asset name and _levelNum, so Build("2") yields "Level2Config". The name keys,
        /// briefing key and dust-color asset are the same for every number.
        /// </summary>
        private static ZenritixLevelConfig Config(string number)
        {
            // The corn goal fires at 10 Corn and is cancelled at 10 Garbage; the farm goal fires
            // at 1 Cheese; the level is lost at NoiseLimit. Hints are chained by triggers. The
            // corn hint waits for dialog index 0, the first entry of _dialogs, to hide. The farm
            // hint waits for the BuildFarm context button to show. The noise hint waits for
            // tutorial index 0, the corn hint, to hide. The thread hint waits for 1 Thread.
            return Kit.Asset<ZenritixLevelConfig>("Level" + number + "Config",
                "_onLevelResources", new[]
                {
                    Has(Food, 10), Has(Garbage, 0), Has(Thread, 0), Has(Cheese, 0), Has(Corn, 0), Has(Noise, 0), Has(Hero, 1), Has(Dragonfly, 1)
                },
                "_restrictedTasks", new[] { BuildMill },
                "_levelPrefixKey", "level_prefix", "_levelNum", number, "_levelNameKey", "level_1_name", "_levelBriefingKey", "level_1_briefing",
                "_heroDustColors", Kit.Asset<HeroDustColors>("Level1Dust", "_cloudsColor1", Color.white, "_cloudsColor2", new Color(0.8f, 0.8f, 0.8f),
                    "_sandsColor1", new Color(0.9f, 0.8f, 0.5f), "_sandsColor2", new Color(0.7f, 0.6f, 0.3f)),
                "_threeStarsTime", 60, "_twoStarsTime", 90, "_oneStarTime", 120,
                "_winConditions", new[]
                {
                    Kit.Value<LevelGoal>("_goalDescription", "goal_corn", "_trigger", Reaches(Corn, 10), "_cancelTrigger", Reaches(Garbage, 10)),
                    Kit.Value<LevelGoal>("_goalDescription", "goal_farm", "_trigger", Reaches(Cheese, 1))
                },
                "_looseConditions", new[] { Kit.Value<LevelCondition>("_trigger", NoiseLimit) },
                "_dialogs", new[]
                {
                    Kit.Value<Dialog>("_text", "dialog_start", "_image", Kit.Sprite("a_1"),
                        "_trigger", Kit.Asset<LevelBriefingTrigger>("BriefingClosed")),
                    Kit.Value<Dialog>("_text", "dialog_corn", "_image", Kit.Sprite("b_1"), "_trigger", Reaches(Corn, 5))
                },
                "_tutorials", new[]
                {
                    Hint("tutorial_corn", "CornField",
                        Kit.Asset<DialogTrigger>("StartDialogClosed", "_dialogIndex", 0, "_eventSubtypes", new[] { DialogEventType.Hide })),
                    Hint("tutorial_farm", "BuildFarm", Kit.Asset<ContextMenuButtonTrigger>("FarmButtonShown", "_targetTask", BuildFarm)),
                    Hint("tutorial_noise", "NoiseBar",
                        Kit.Asset<TutorialTrigger>("CornHintClosed", "_tutorialIndex", 0, "_eventSubtypes", new[] { TutorialEventType.Hide })),
                    Hint("tutorial_thread", "AdditionalResource", Reaches(Thread, 1))
                },
                "_startComicsFrames", new[] { Kit.Value<ComicsFrame>("_sprite", Kit.Sprite("comic_start"), "_localizationKey", "comic_start") },
                "_endComicsFrames", new[]
                {
                    Kit.Value<ComicsFrame>("_sprite", Kit.Sprite("comic_end"), "_localizationKey", "comic_end", "_textPosition", TextPosition.Left)
                },
                "_nextScene", Kit.Scene(Scenes.Map));
        }

        /// <summary>
        /// Reads costs in pairs, so an odd entry has no count to go with it. No costs at all gives
        /// an empty cost list.
        /// </summary>
        private static Task NewTask(string name, params object[] costs)
        {
            var list = new List<TaskCost>();
            for (int i = 0; i < costs.Length; i += 2)
            {
                // BuildFarm makes two entries: (Food, 5) and (Hero, 1).
                list.Add(Kit.Value<TaskCost>("_resource", costs[i], "_resourceCount", costs[i + 1]));
            }
            return Kit.Asset<Task>(name, "_costs", list);
        }

        private static ResourceValueTrigger Reaches(Resource resource, float count)
        {
            // Names the asset after the resource and count. Reaches(Corn, 10) is named "Corn10".
            // Every call creates a new, separate asset, even with the same arguments.
            return Kit.Asset<ResourceValueTrigger>(resource.name + count, "_resource", resource, "_resourceCount", count);
        }

        private static ResourceValue Has(Resource resource, float count)
        {
            // A plain value, not an asset, so calls with the same arguments share nothing.
            return new ResourceValue(resource, count);
        }

        private static Tutorial Hint(string text, string tag, BaseTrigger trigger)
        {
            // The tag is put in a TagCollection of its own for the hint.
            return Kit.Value<Tutorial>("_text", text, "_tagCollection", Kit.Tags(tag), "_trigger", trigger);
        }

        private static Waypoint Point(float x, float y, string tag)
        {
            // Every waypoint lies on the z = 0 plane, like the level objects.
            return Kit.Value<Waypoint>("_position", new Vector3(x, y, 0), "_tags", Kit.Tags(tag));
        }

        private static LevelObjectState State(string name, Task[] tasks = null, params string[] statesAfterTasks)
        {
            // A null task list becomes an empty array, and omitted follow-up states give an empty
            // params array, so the component never receives null here.
            return Kit.Value<LevelObjectState>("_name", name, "_tasks", tasks ?? new Task[0], "_statesAfterTasks", statesAfterTasks);
        }

        /// <summary>
        /// A level object with a collider (it blocks work waypoints and enters triggers), tagged with its role.
        /// </summary>
        private static GameObject Thing(string name, float x, float y, string tag, params LevelObjectState[] states)
        {
            GameObject go = Kit.Obj(name);
            go.transform.position = new Vector3(x, y, 0);
            // The tag collection holds only the tag passed in, which is what the WinMenu's tags
            // and the tutorials' tags are matched against.
            Kit.Add<LevelObject>(go, "_states", states, "_tagCollection", Kit.Tags(tag));
            // Each level object gets a collider, which the "trigger" command and the
            // EvacuationPoint rely on.
            go.AddComponent<Collider>();
            return go;
        }

        /// <summary>
        /// Makes the object workable: work time, the rewards for arriving in a state, a work waypoint, and where
        /// the dust and the star burst are drawn on it.
        /// </summary>
        private static void Work(GameObject go, float time, string state, ResourceValue reward)
        {
            // StateRewards is a private type nested in WorkComponent, so it is created through
            // Kit.Private. Each workable object gets one reward, paid in the named state.
            Kit.Add<WorkComponent>(go, "_workTime", time,
                "_rewards", new[] { Kit.Private(typeof(WorkComponent), "StateRewards", "_stateName", state, "_resources", new[] { reward }) });
            go.AddComponent<WorkWaypointComponent>();
            // Dust is drawn half a unit below the object and the star burst one unit above it;
            // both prefabs come from BuildPrefabs.
            Kit.Add<UIElementsPositionsComponent>(go, "_positions", new[]
            {
                Kit.Value<UIElementPosition>("_elementPrefab", _dust, "_elementPosition", new Vector3(0, -0.5f, 0)),
                Kit.Value<UIElementPosition>("_elementPrefab", _stars, "_elementPosition", new Vector3(0, 1, 0))
            });
        }

        private static void Tip(GameObject go, string state, string tag, string text)
        {
            // One tooltip state per object, shown in the named state, with a tag that picks the
            // tooltip's kind.
            Kit.Add<TooltipComponent>(go,
                "_states", new[] { Kit.Value<TooltipState>("_stateName", state, "_tags", Kit.Tags(tag), "_tooltipText", text) });
        }
    }
}
