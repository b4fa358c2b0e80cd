using System.Collections.Generic;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// A task given to a level object, from AddTask until its REMOVE.
    /// </summary>
    public class TaskInQueue
    {
        public TaskInQueue(Task task, LevelObject.LevelObject target)
        {
            Task = task;
            Target = target;
            Initiator = target;
        }

        public Task Task { get; private set; }

        public LevelObject.LevelObject Target { get; private set; }

        public LevelObject.LevelObject Initiator { get; private set; }

        /// <summary>
        /// The costs paid when it was accepted; null while it waits.
        /// </summary>
        internal List<TaskCost> PaidCosts { get; set; }
    }
}
