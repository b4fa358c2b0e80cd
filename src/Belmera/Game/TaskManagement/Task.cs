using System.Collections.Generic;
using System.Linq;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Something a level object can be made to do, and what it costs.
    /// </summary>
    public class Task : ScriptableObject
    {
        [SerializeField]
        private List<TaskCost> _costs = new List<TaskCost>();

        public IEnumerable<TaskCost> GetCurrentCosts(LevelObject.LevelObject levelObject)
        {
            return _costs;
        }

        /// <summary>
        /// True when every cost is available and the object has no task in hand.
        /// </summary>
        public bool IsTaskAvailable(LevelObject.LevelObject levelObject)
        {
            return GetCurrentCosts(levelObject).All(cost => cost.IsAvailable())
                   && !SceneSingleton<TaskManager>.Instance.HasTask(levelObject);
        }
    }
}
