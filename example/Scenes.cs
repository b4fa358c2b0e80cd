/*
 * Names every scene and registers each name with a builder that Host runs to construct that scene
 * in code. Program calls RegisterAll before loading its first scene. The three level scenes share
 * LevelScene.Build and differ only in the number string it receives.
 */
using UnityEngine.Hosting;

namespace Example
{
    /// <summary>
    /// The game's scenes by name, each built in code by its builder.
    /// </summary>
    public static class Scenes
    {
        public const string Splash = "Splash";
        public const string Main = "Main";
        public const string Map = "Map";
        public const string Casket = "Casket";
        public const string Level = "Level1";
        public const string Basics = "Basics";
        public const string Sequences = "Sequences";

        public static void RegisterAll()
        {
            Host.RegisterScene(Splash, SplashScene.Build);
            Host.RegisterScene(Main, MainScene.Build);
            Host.RegisterScene(Map, MapScene.Build);
            Host.RegisterScene(Casket, CasketScene.Build);
            // The number ends up in the level config's asset name and _levelNum. Build("1") yields
            // "Level1Config".
            Host.RegisterScene(Level, () => LevelScene.Build("1"));
            Host.RegisterScene(MapScene.Level2, () => LevelScene.Build("2"));
            Host.RegisterScene(MapScene.Bonus, () => LevelScene.Build("3"));
            Host.RegisterScene(Basics, SamplesScene.BuildBasics);
            Host.RegisterScene(Sequences, SamplesScene.BuildSequences);
        }
    }
}
