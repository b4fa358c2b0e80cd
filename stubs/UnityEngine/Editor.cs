// Stand-in for the UnityEditor members this project calls: assets are held by path in memory.
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object LoadAssetAtPath(string assetPath, Type type) =>
            assets.TryGetValue(assetPath, out Object o) && o != null && type.IsInstanceOfType(o) ? o : null;

        public static void CreateAsset(Object asset, string path) => assets[path] = asset;
        /// <summary>
        /// Nothing is written here, whereas Unity saves changed assets to disk.
        /// </summary>
        public static void SaveAssets() { }
    }

    public static class EditorUtility
    {
        public static void FocusProjectWindow() { }
    }

    public static class Selection
    {
        public static Object activeObject { get; set; }
    }
}
