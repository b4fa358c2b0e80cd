/*
 * Radial menu of task buttons around a level object. ShowTasks pops the ring in with a scale tween
 * and takes one cached button for each task the level config does not restrict. It spaces the
 * buttons 60 degrees apart and shifts the arc away from screen edges. Hide shrinks the ring and,
 * once the tween ends, frees every button and then the ring itself to the prefab cache.
 * _currentTasks remembers the list shown, so a repeated call with the same list is ignored.
 */
using System.Collections.Generic;
using DG.Tweening;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components.UIElementsPositions;
using Belmera.Game.TaskManagement;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI.ContextMenu
{
    public class ContextMenuRing : MonoBehaviour
    {
        /// <summary>
        /// The task list currently displayed, or null after clearing; it is compared by reference,
        /// not by content.
        /// </summary>
        private List<Task> _currentTasks = null;

        public void ShowTasks(LevelObject levelObject, List<Task> tasks, Dictionary<Task, IconForTask> iconsByTasks)
        {
            // A different list means another object or state was clicked while the ring was open,
            // so the old buttons are freed before new ones are made.
            if (_currentTasks != null && _currentTasks != tasks)
            {
                ClearTasks();
            }
            
            if (_currentTasks == tasks)
            {
                return;
            }
            _currentTasks = tasks;
            
            
            var sequence = DOTween.Sequence();
            transform.localScale = Vector3.zero;
            sequence.Append(transform.DOScale(1.2f, 0.1f));
            sequence.Append(transform.DOScale(1, 0.05f));

            var appearAnimationsLoop = DOTween.Sequence();

            // Counted first because the arc's starting angle depends on how many buttons will
            // actually appear.
            var visibleTasks = 0;
            for (var i = 0; i < tasks.Count; i++)
            {
                if (((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks.Contains(levelObject.CurrentState.Tasks[i]))
                {
                    continue;
                }

                visibleTasks++;
            }
            
            var angle = 60f * (visibleTasks - 1) / 2; //Центрируем угол в многоугольнике из черепашек
            
            //Располагаем кнопки
            var direction = 1f;
            
            // Near the top edge, within 240 units of the parent's top, buttons fan downward: with
            // three buttons the angle 60 doubles to 120 and steps by +60, giving 120, 180 and 240,
            // while a single button is turned to -180. In the bottom band the default 60, 0, -60
            // layout stays.
            if (transform.GetComponent<RectTransform>().anchoredPosition.y > transform.parent.GetComponent<RectTransform>().rect.height / 2 - 240f)
            {
                if (visibleTasks > 1)
                {
                    angle *= 2;
                    direction = -1f;
                }
                else
                {
                    angle -= 180f;
                }
            }
            else if (transform.GetComponent<RectTransform>().anchoredPosition.y < -transform.parent.GetComponent<RectTransform>().rect.height / 2 + 240f)
            {
                
            }
            else
            {
                // Near the right edge, three buttons start at 120 - 90 = 30 and go 30, 90, 150;
                // near the left edge they start at 60 - 90 = -30 and go -30, -90, -150.
                if (transform.GetComponent<RectTransform>().anchoredPosition.x > transform.parent.GetComponent<RectTransform>().rect.width / 2 - 200)
                {
                    if (visibleTasks > 1)
                    {
                        angle *= 2;
                        direction = -1f;
                    }
                    angle -= 90f;
                }
                else if (transform.GetComponent<RectTransform>().anchoredPosition.x < -transform.parent.GetComponent<RectTransform>().rect.width / 2 + 200)
                {
                    angle -= 90f;
                }
            }
            
            
            for (int i = 0; i < tasks.Count; i++)
            {
                if (((ZenritixLevelConfig) SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).RestrictedTasks.Contains(levelObject.CurrentState.Tasks[i]))
                {
                    continue;
                }
                
                var currentTask = tasks[i];
                var taskButton = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(iconsByTasks[currentTask].ButtonPrefab.GetComponent<CachablePrefab>());
                taskButton.transform.SetParent(transform, false);
                taskButton.transform.eulerAngles = new Vector3(0f,0f, angle);
                var contextMenuButton = taskButton.GetComponent<ContextMenuButton>();
                contextMenuButton.Show(levelObject, currentTask, iconsByTasks[currentTask]);

                //Возвращаем кнопки в горизонтальное положение
                for (int j = 0; j < taskButton.transform.childCount; j++)
                {
                    // Children are set back to zero world rotation so icons stay upright while the
                    // parent button carries the ring angle.
                    taskButton.transform.GetChild(j).eulerAngles = new Vector3(0f,0f,0f); 
                }

                angle -= 60f * direction;
                
                taskButton.transform.localScale = Vector3.zero;
                var sequenceRound = DOTween.Sequence();
                sequenceRound.Append(taskButton.transform.DOScale(1.1f, 0.1f));
                sequenceRound.Append(taskButton.transform.DOScale(1f, 0.05f));
                // The start offset uses the index in the full list, skipped tasks included, so the
                // button at index 2 begins 0.04 seconds into the loop.
                appearAnimationsLoop.Insert(i * 0.02f, sequenceRound);
            }
            // Button pops run after the ring's own 0.15-second pop.
            sequence.Append(appearAnimationsLoop);
            sequence.Play();
        }
        
        public void Hide()
        {
            var sequence = DOTween.Sequence();
            sequence.onComplete += OnHidden;
            sequence.Append(transform.DOScale(0.0f, 0.1f));
        }

        private void OnHidden()
        {
            // Frees the buttons and resets _currentTasks, so the next ShowTasks on this instance
            // rebuilds from scratch even for the same list.
            ClearTasks();
            SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(GetComponent<CachablePrefab>());
        }

        private void ClearTasks()
        {
            // Freed children are reparented out of the ring, so the child list shrinks; stepping
            // backwards frees every one.
            for (var i = transform.childCount - 1; i >= 0; i--)
            {
                SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(transform.GetChild(i).GetComponent<CachablePrefab>());
            }
            _currentTasks = null;
        }
    }
}
