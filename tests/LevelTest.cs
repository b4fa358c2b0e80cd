/*
 * Shared base for level-scene tests. Play starts the level scene, then Begin clicks through its
 * opening screens. The other static helpers act on the running level, or inspect it, through Host
 * and the Level singleton. Config casts the level's config to the concrete config type.
 */
using System;
using System.Text.RegularExpressions;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Example;
using UnityEngine;
using UnityEngine.Hosting;
using Zenritix.Level;

namespace Tests
{
    /// <summary>
    /// Level 1 played as the player would: the start comic, the briefing and the first dialog clicked away.
    /// </summary>
    public abstract class LevelTest : GameTest
    {
        protected static Level Level
        {
            get { return Level.Instance; }
        }

        protected static ZenritixLevelConfig Config
        {
            get { return (ZenritixLevelConfig)Level.LevelConfig; }
        }

        protected static void Play()
        {
            Start(Scenes.Level);
            Begin();
        }

        /// <summary>
        /// Order matters: the comic, then the briefing, then the dim BlackRect, with 0.3 s of
        /// simulated time passing before the last click.
        /// </summary>
        protected static void Begin()
        {
            Click("ComicsNextButton");
            Click("BriefingCloseButton");
            Host.Wait(0.3f);
            Click("BlackRect");
        }

        protected static void Down(string levelObject)
        {
            Host.MouseDown(Host.Find(levelObject));
            // The frame lets the press be handled before the caller checks its effect.
            Host.Frame();
        }

        /// <summary>
        /// The debug build's cheat button adding 10 of the resource.
        /// </summary>
        protected static void Cheat(string resource)
        {
            Host.DebugBuild = true;
            Host.PressGuiButton(resource);
            Host.Frame();
        }

        protected static float Count(Resource resource)
        {
            return Level.GetResourceCount(resource);
        }

        protected static Collider Collider(string name)
        {
            return Get<Collider>(name);
        }

        /// <summary>
        /// True when Host.Find resolves the name; its not-found InvalidOperationException becomes
        /// false, while any other exception still propagates.
        /// </summary>
        protected static bool Shows(string name)
        {
            try
            {
                Host.Find(name);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Scans the screen dump for "cursor=" and returns the non-whitespace token after it, or an
        /// empty string when the dump has no such entry.
        /// </summary>
        protected static string Cursor()
        {
            return Regex.Match(Host.PrintScreen(), "cursor=(\\S+)").Groups[1].Value;
        }
    }
}
