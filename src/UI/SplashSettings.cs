using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenritix.UI
{
    #if UNITY_EDITOR
    public class SplashSettings : ScriptableObject
    {
        [Serializable]
        public class SplashData
        {
            public Sprite SplashImage;
            public Single Duration;
            public Boolean Stretch;
        }

        [SerializeField]
        public List<SplashData> Images;

        public static SplashSettings GetData()
        {
            string path = "Assets/Editor/SplashEditor/SplashSettings.asset";
            var data = UnityEditor.AssetDatabase.LoadAssetAtPath( path, typeof( SplashSettings ) ) as SplashSettings;
            if ( data == null )
            {
                data = CreateScriptableObjectInstance<SplashSettings>( path );
            }
            return data;
        }

        public static T CreateScriptableObjectInstance<T>( string path )
            where T : UnityEngine.ScriptableObject
        {
            T instance = ScriptableObject.CreateInstance<T>();
            UnityEditor.AssetDatabase.CreateAsset( instance, path );
            UnityEditor.AssetDatabase.SaveAssets();
            UnityEditor.EditorUtility.FocusProjectWindow();
            UnityEditor.Selection.activeObject = instance;
            return instance;
        }
    }
    #endif
}
