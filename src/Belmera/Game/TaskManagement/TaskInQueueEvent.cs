/*
 * Defines the stage kinds of a queued task and the event that carries one stage with its
 * TaskInQueue; TaskManager dispatches these.
 */
using Belmera.Common.Events;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Four values; the other names are aliases.
    /// </summary>
    public enum TaskManagerEventType
    {
        ADD,
        ACCEPT,
        REMOVE,
        FINISH,
        /// <summary>
        /// Because TaskAdded equals ADD, a switch cannot list both as case labels.
        /// </summary>
        TaskAdded = ADD,
        TaskRemoved = REMOVE,
        Completed = FINISH
    }

    public class TaskInQueueEvent : BaseEvent<TaskManagerEventType, TaskInQueue>
    {
        public TaskInQueueEvent(TaskManagerEventType eventSubtype, TaskInQueue target)
        {
            EventSubtype = eventSubtype;
            Target = target;
        }
    }
}
