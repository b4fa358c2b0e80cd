using System;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// An amount of a resource a task needs; worker resources are given back when the work is done.
    /// </summary>
    [Serializable]
    public class TaskCost
    {
        [SerializeField]
        private Resource _resource;

        [SerializeField]
        private float _resourceCount;

        public Resource Resource
        {
            get { return _resource; }
        }

        public float ResourceCount
        {
            get { return _resourceCount; }
        }

        public bool IsAvailable()
        {
            return SceneSingleton<Level.Level>.Instance.GetResourceCount(_resource) >= _resourceCount;
        }
    }
}
