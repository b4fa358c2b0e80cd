using System.Collections.Generic;
using Belmera.Game.Resources;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.Level
{
    /// <summary>
    /// A level's settings asset: starting resources, restricted tasks, and the conditions the game's config supplies.
    /// </summary>
    public abstract class LevelConfig : ScriptableObject
    {
        [SerializeField]
        private List<ResourceValue> _onLevelResources = new List<ResourceValue>();

        [SerializeField]
        private List<Task> _restrictedTasks = new List<Task>();

        /// <summary>
        /// The resources the level starts with, and the resources it knows by name.
        /// </summary>
        public IEnumerable<ResourceValue> OnLevelResources
        {
            get { return _onLevelResources; }
        }

        /// <summary>
        /// Tasks the player cannot start in this level.
        /// </summary>
        public List<Task> RestrictedTasks
        {
            get { return _restrictedTasks; }
        }

        public abstract bool ResourcesAreLimited { get; }

        public abstract IEnumerable<string> CheatResourcesNames { get; }

        public abstract IEnumerable<LevelCondition> WinConditions { get; }

        public abstract IEnumerable<LevelCondition> LooseConditions { get; }

        public abstract IEnumerable<LevelCondition> Dialogs { get; }

        public abstract IEnumerable<LevelCondition> Tutorials { get; }
    }
}
