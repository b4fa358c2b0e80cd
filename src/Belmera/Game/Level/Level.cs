using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// The running level: its resources, time, level objects, and the win and loose conditions of its config.
    /// </summary>
    public class Level : SceneSingleton<Level>
    {
        private const float CheatResourceCount = 10f;

        private static readonly List<LevelObject.LevelObject> _levelObjects = new List<LevelObject.LevelObject>();

        [SerializeField]
        private LevelConfig _levelConfig;

        private readonly Dictionary<Resource, float> _resources = new Dictionary<Resource, float>();
        private bool _ended;

        public LevelConfig LevelConfig
        {
            get { return _levelConfig; }
        }

        public bool Started { get; set; }

        /// <summary>
        /// Stops level time and work; Time.timeScale is left alone, so windows still animate.
        /// </summary>
        public bool Paused { get; set; }

        public bool IgnoreMouse { get; set; }

        /// <summary>
        /// Level seconds: they pass while the level has started and is not paused.
        /// </summary>
        public float CurrentLevelTime { get; private set; }

        /// <summary>
        /// The enabled level objects of the scene.
        /// </summary>
        public IEnumerable<LevelObject.LevelObject> LevelObjects
        {
            get { return _levelObjects; }
        }

        internal static void AddLevelObject(LevelObject.LevelObject levelObject)
        {
            _levelObjects.Add(levelObject);
        }

        internal static void RemoveLevelObject(LevelObject.LevelObject levelObject)
        {
            _levelObjects.Remove(levelObject);
        }

        public float GetResourceCount(Resource resource)
        {
            float count;
            return _resources.TryGetValue(resource, out count) ? count : 0f;
        }

        /// <summary>
        /// Adds count (negative: spends) and dispatches the resource's new value.
        /// </summary>
        public void AddResource(Resource resource, float count)
        {
            _resources[resource] = GetResourceCount(resource) + count;
            SceneSingleton<EventManager>.Instance.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.ResourceValueChanged,
                new ResourceValue(resource, _resources[resource])));
        }

        /// <summary>
        /// The first level object that carries every given tag, or null.
        /// </summary>
        public LevelObject.LevelObject GetLevelObjectByTags(IEnumerable<string> tags)
        {
            return _levelObjects.FirstOrDefault(levelObject => levelObject.TagCollection.Contains(tags));
        }

        public void GetLevelObjectsByTags(IEnumerable<string> tags, ref List<LevelObject.LevelObject> result)
        {
            result.Clear();
            result.AddRange(_levelObjects.Where(levelObject => levelObject.TagCollection.Contains(tags)));
        }

        protected override void Init()
        {
            foreach (ResourceValue resourceValue in _levelConfig.OnLevelResources)
            {
                _resources[resourceValue.Resource] = resourceValue.Count;
            }
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            foreach (LevelCondition condition in _levelConfig.WinConditions.Concat(_levelConfig.LooseConditions))
            {
                condition.StartListen();
            }
        }

        protected override void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            foreach (LevelCondition condition in _levelConfig.WinConditions.Concat(_levelConfig.LooseConditions))
            {
                condition.StopListen();
            }
            base.OnDestroy();
        }

        private void Update()
        {
            if (Started && !Paused)
            {
                CurrentLevelTime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Ends the level once: Loosed when a loose condition completes, Win then End when all win conditions are.
        /// </summary>
        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            LevelCondition condition = levelConditionEvent.Target;
            if (_ended || !condition.IsComplete)
            {
                return;
            }
            if (_levelConfig.LooseConditions.Contains(condition))
            {
                _ended = true;
                DispatchLevelEvent(LevelEventType.Loosed);
            }
            else if (_levelConfig.WinConditions.Contains(condition) && _levelConfig.WinConditions.All(c => c.IsComplete))
            {
                _ended = true;
                DispatchLevelEvent(LevelEventType.Win);
                DispatchLevelEvent(LevelEventType.End);
            }
        }

        private void DispatchLevelEvent(LevelEventType levelEventType)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelEvent(levelEventType, this));
        }

        /// <summary>
        /// A click on the level ground.
        /// </summary>
        private void OnMouseDown()
        {
            DispatchMouseEvent(LevelMouseEventType.MouseLeftButton, this);
        }

        /// <summary>
        /// Sends a mouse event on target unless the level ignores the mouse.
        /// </summary>
        internal void DispatchMouseEvent(LevelMouseEventType levelMouseEventType, MonoBehaviour target)
        {
            if (!IgnoreMouse)
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new LevelMouseEvent(levelMouseEventType, target));
            }
        }

        /// <summary>
        /// Debug builds: one button per cheat resource name, adding some of the level resource of that name.
        /// </summary>
        private void OnGUI()
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            foreach (string resourceName in _levelConfig.CheatResourcesNames)
            {
                Resource resource = _resources.Keys.FirstOrDefault(r => r.name == resourceName);
                if (GUILayout.Button(resourceName) && resource != null)
                {
                    AddResource(resource, CheatResourceCount);
                }
            }
        }
    }
}
