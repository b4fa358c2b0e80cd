using System;
using UnityEngine;

namespace Belmera.Utils
{
    /// <summary>
    /// A scene reference set in the inspector; converts to its scene name (null for a null field).
    /// </summary>
    [Serializable]
    public class SceneField
    {
        [SerializeField]
        private string _sceneName;

        public string SceneName
        {
            get { return _sceneName; }
        }

        public static implicit operator string(SceneField sceneField)
        {
            return sceneField == null ? null : sceneField._sceneName;
        }
    }
}
