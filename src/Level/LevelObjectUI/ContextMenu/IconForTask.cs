/*
 * Inspector-set pairing of a task with the sprites for its available and unavailable states and
 * the button prefab the context ring creates for it; LevelContextMenu indexes these entries by
 * task.
 */
using System;
using Belmera.Game.TaskManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    [Serializable]
    public class IconForTask
    {
        [SerializeField] private Task _task;

        public Task Task => _task;
        
        [SerializeField] private Sprite _activeIcon;

        public Sprite ActiveIcon => _activeIcon;

        [SerializeField] private Sprite _inactiveIcon;

        public Sprite InactiveIcon => _inactiveIcon;
        
        [SerializeField] private GameObject _buttonPrefab;

        public GameObject ButtonPrefab => _buttonPrefab;
    }
}
