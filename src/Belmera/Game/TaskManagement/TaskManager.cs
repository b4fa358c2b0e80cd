/*
 * Holds every queued task in one list that Update scans each unpaused frame, paying for and
 * starting any waiting task whose costs are all available at once. PaidCosts doubles as the
 * accepted flag: it is null while the task waits and is set to the list actually taken once paid.
 * An object's WorkComponent holds the task as CurrentTask from AddTask until Remove clears it.
 * Remove is the only way a task leaves the list, and it sends REMOVE as its last step.
 */
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Runner;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;

namespace Belmera.Game.TaskManagement
{
    /// <summary>
    /// Runs the level's tasks, one per object: ADD when given; ACCEPT once its costs are available (they are
    /// paid); the object's WorkComponent works it; then workers come back, the rewards are added, the object
    /// moves to its state after the task, FINISH and REMOVE. A cancelled task is refunded and removed.
    /// </summary>
    public class TaskManager : SceneSingleton<TaskManager>
    {
        private readonly List<TaskInQueue> _tasks = new List<TaskInQueue>();

        /// <summary>
        /// Queues the task; an object that already has a task in hand gets nothing.
        /// </summary>
        public void AddTask(LevelObject.LevelObject levelObject, Task task)
        {
            // HasTask matches on Target only, so a second task for the same object is dropped with
            // no event, whether the first one waits or runs.
            if (HasTask(levelObject))
            {
                return;
            }
            var taskInQueue = new TaskInQueue(task, levelObject);
            _tasks.Add(taskInQueue);
            WorkComponent work = levelObject.GetComponent<WorkComponent>();
            if (work != null)
            {
                // The component gets its task before any payment; StartWork follows only once
                // Update accepts it.
                work.CurrentTask = taskInQueue;
            }
            Dispatch(TaskManagerEventType.ADD, taskInQueue);
        }

        public void CancelTask(TaskInQueue taskInQueue)
        {
            // A task no longer listed, such as one already finished, is ignored, so a second
            // cancel refunds nothing.
            if (!_tasks.Contains(taskInQueue))
            {
                return;
            }
            WorkComponent work = taskInQueue.Target.GetComponent<WorkComponent>();
            // Only an accepted task has paid and started work; a waiting one is just removed.
            if (taskInQueue.PaidCosts != null)
            {
                if (work != null)
                {
                    work.StopWork();
                }
                foreach (TaskCost cost in taskInQueue.PaidCosts)
                {
                    // Everything paid comes back, workers included, since only Finish returns
                    // workers and a finished task is no longer listed.
                    Level.Level.Instance.AddResource(cost.Resource, cost.ResourceCount);
                }
            }
            Remove(taskInQueue);
        }

        internal bool HasTask(LevelObject.LevelObject levelObject)
        {
            return _tasks.Exists(t => t.Target == levelObject);
        }

        private void Update()
        {
            if (Level.Level.Instance.Paused)
            {
                return;
            }
            // Iterates a copy because Finish, called inside this loop, removes tasks from _tasks.
            foreach (TaskInQueue taskInQueue in _tasks.ToArray())
            {
                List<TaskCost> costs = taskInQueue.Task.GetCurrentCosts(taskInQueue.Target).ToList();
                // Costs are read fresh each frame; e.g. costs of 2 of one resource and 1 worker
                // against a stock of 3 and 0 workers leave the task waiting, with nothing paid.
                if (taskInQueue.PaidCosts != null || !costs.All(cost => cost.IsAvailable()))
                {
                    continue;
                }
                taskInQueue.PaidCosts = costs;
                foreach (TaskCost cost in costs)
                {
                    // Paying adds the negative count: 2 taken from a stock of 5 leaves 3.
                    Level.Level.Instance.AddResource(cost.Resource, -cost.ResourceCount);
                }
                Dispatch(TaskManagerEventType.ACCEPT, taskInQueue);
                WorkComponent work = taskInQueue.Target.GetComponent<WorkComponent>();
                if (work == null)
                {
                    // With no work component the task finishes in the same frame, right after
                    // ACCEPT.
                    Finish(taskInQueue);
                }
                else
                {
                    work.StartWork();
                }
            }
        }

        /// <summary>
        /// Called when the work of an accepted task is done.
        /// </summary>
        internal void Finish(TaskInQueue taskInQueue)
        {
            // Only worker costs are returned; the rest stays spent. Needs PaidCosts set, as Update
            // does before accepting.
            List<TaskCost> workerCosts = taskInQueue.PaidCosts.Where(cost => cost.Resource is WorkerResource).ToList();
            foreach (TaskCost cost in workerCosts)
            {
                Level.Level.Instance.AddResource(cost.Resource, cost.ResourceCount);
            }

            LevelObject.LevelObject target = taskInQueue.Target;
            // The next state is found first because the rewards are chosen by its name.
            string nextState = target.CurrentState.GetStateNameAfter(taskInQueue.Task);
            WorkComponent work = target.GetComponent<WorkComponent>();
            IEnumerable<ResourceValue> rewards = work == null ? null : work.GetResourcesForWorker(nextState);
            if (rewards != null)
            {
                // Rewards go to the first level object whose runner's Worker is one of the
                // returned worker resources; with no such runner they are added to the stock
                // directly.
                RunnerComponent runner = Level.Level.Instance.LevelObjects
                    .Select(levelObject => levelObject.GetComponent<RunnerComponent>())
                    .FirstOrDefault(r => r != null && workerCosts.Exists(cost => cost.Resource == r.Worker));
                if (runner != null)
                {
                    runner.Carry(rewards.ToList());
                }
                else
                {
                    foreach (ResourceValue reward in rewards)
                    {
                        Level.Level.Instance.AddResource(reward.Resource, reward.Count);
                    }
                }
            }
            // The state changes before FINISH and REMOVE, so their listeners see the new state.
            target.SetState(nextState);
            Dispatch(TaskManagerEventType.FINISH, taskInQueue);
            Remove(taskInQueue);
        }

        private void Remove(TaskInQueue taskInQueue)
        {
            _tasks.Remove(taskInQueue);
            WorkComponent work = taskInQueue.Target.GetComponent<WorkComponent>();
            if (work != null)
            {
                // Cleared as the task leaves the list, so the component holds no stale task.
                work.CurrentTask = null;
            }
            Dispatch(TaskManagerEventType.REMOVE, taskInQueue);
        }

        private static void Dispatch(TaskManagerEventType eventType, TaskInQueue taskInQueue)
        {
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TaskInQueueEvent(eventType, taskInQueue));
        }
    }
}
