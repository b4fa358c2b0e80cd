// Stand-in for Unity's static services (Time, Random, Debug, GUILayout, Application, Screen, Cursor, ColorUtility): only what this project calls.
using System;
using UnityEngine.Hosting;

namespace UnityEngine
{
    /// <summary>Advanced by Host.Frame.</summary>
    public static class Time
    {
        internal static double now, unscaledNow;
        private static float _timeScale = 1;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)now;
        public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0, value); }
    }

    public static class Random
    {
        private static System.Random _random = new System.Random();

        /// <summary>max is exclusive.</summary>
        public static int Range(int minInclusive, int maxExclusive) => minInclusive >= maxExclusive ? minInclusive : _random.Next(minInclusive, maxExclusive);
        [Obsolete]
        public static int RandomRange(int min, int max) => Range(min, max);
    }

    public static class Debug
    {
        public static bool isDebugBuild => Host.DebugBuild;
    }

    public static class GUILayout
    {
        /// <summary>True once for a label pressed by Host.PressGuiButton, during that OnGUI pass.</summary>
        public static bool Button(string text, params GUILayoutOption[] options) => Runtime.guiNow.Remove(text);
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, LinuxPlayer }

    public static class Application
    {
        /// <summary>Sets Host.QuitRequested.</summary>
        public static void Quit() => Host.QuitRequested = true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string productName => Host.ProductName;
        public static string streamingAssetsPath => Host.StreamingAssetsPath;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        internal static Texture2D texture;

        /// <summary>Kept for Host.PrintScreen; null is the system cursor.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public static class ColorUtility
    {
        /// <summary>RRGGBBAA, upper case, each channel rounded half to even.</summary>
        public static string ToHtmlStringRGBA(Color color) => Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        private static string Hex(float c) => Mathf.Clamp(Mathf.RoundToInt(c * 255), 0, 255).ToString("X2");
    }
}
