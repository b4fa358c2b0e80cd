using System;
using System.Collections.Generic;
using Belmera.Game.TaskManagement;
using UnityEngine;

namespace Belmera.Game.LevelObject
{
    /// <summary>
    /// A named state of a level object: the tasks offered in it, and for each task (same index) the state it
    /// leads to; a missing or empty entry keeps the object in this state.
    /// </summary>
    [Serializable]
    public class LevelObjectState
    {
        [SerializeField]
        private string _name;

        [SerializeField]
        private List<Task> _tasks = new List<Task>();

        [SerializeField]
        private List<string> _statesAfterTasks = new List<string>();

        public string Name
        {
            get { return _name; }
        }

        public List<Task> Tasks
        {
            get { return _tasks; }
        }

        internal string GetStateNameAfter(Task task)
        {
            int index = _tasks.IndexOf(task);
            return index >= 0 && index < _statesAfterTasks.Count && !string.IsNullOrEmpty(_statesAfterTasks[index])
                ? _statesAfterTasks[index]
                : _name;
        }
    }
}
