/*
 * Picks the mouse cursor texture from pointer activity over level objects and UI buttons, unless
 * the active player profile asks for the system cursor. Init applies the profile setting and
 * subscribes to level mouse events and cursor button events. Every cursor change goes through
 * ShowCursor, which does nothing while the system cursor is chosen. Over a level object, a single
 * task found in a configured group gets that group's cursor, and any other non-empty task list
 * gets the active cursor.
 */
using Zenritix.UI;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils.Singleton;
using System.Linq;
using UnityEngine;

namespace Zenritix.Level.GameCursor
{
    public class CursorManager : ApplicationSingleton<CursorManager>
    {
        [SerializeField]
        private Texture2D _normalCursor;
        [SerializeField]
        private Texture2D _activeCursor;
        [SerializeField]
        private Texture2D _questResourceCursor;
        [SerializeField]
        private Texture2D _workshopCursor;
        [SerializeField]
        private Texture2D _distractorCursor;
        /// <summary>
        /// Groups are checked in the order quest resource, workshop, distractor; a task listed in
        /// several groups gets the first group's cursor.
        /// </summary>
        [SerializeField]
        private Belmera.Game.TaskManagement.Task[] _questResourceTasks;
        [SerializeField]
        private Belmera.Game.TaskManagement.Task[] _workshopTasks;
        [SerializeField]
        private Belmera.Game.TaskManagement.Task[] _distractorTasks;

        protected override void Init()
        {
            UpdateSystemCursor();
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelMouseEvent>(OnLevelMouseEvent);
            SceneSingleton<EventManager>.Instance.AddEventListener<CursorButtonEvent>(OnCursorButtonEvent);
        }

        protected override void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelMouseEvent>(OnLevelMouseEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<CursorButtonEvent>(OnCursorButtonEvent);
        }

        private void OnCursorButtonEvent(CursorButtonEvent cursorButtonEvent)
        {
            ShowCursor(cursorButtonEvent.EventSubtype == CursorButtonEventType.MouseOut ? _normalCursor : _activeCursor);
        }

        private void OnLevelMouseEvent(LevelMouseEvent levelMouseEvent)
        {
            // Only level-object targets are handled; other targets leave the cursor unchanged.
            LevelObject levelObject = levelMouseEvent.Target as LevelObject;
            if (levelObject == null)
            {
                return;
            }

            if (levelMouseEvent.EventSubtype == LevelMouseEventType.MouseOut)
            {
                ShowCursor(_normalCursor);
                return;
            }

            // Hovering an object with no tasks keeps the current cursor instead of switching to
            // the active one.
            if ((levelObject.CurrentState.Tasks == null) || (levelObject.CurrentState.Tasks.Count == 0))
            {
                return;
            }

            // With two or more tasks no group is checked, and the code falls through to the active
            // cursor.
            if (levelObject.CurrentState.Tasks.Count == 1)
            {
                if (_questResourceTasks.Contains(levelObject.CurrentState.Tasks[0]))
                {
                    ShowCursor(_questResourceCursor);
                    return;
                }
                if (_workshopTasks.Contains(levelObject.CurrentState.Tasks[0]))
                {
                    ShowCursor(_workshopCursor);
                    return;
                }
                if (_distractorTasks.Contains(levelObject.CurrentState.Tasks[0]))
                {
                    ShowCursor(_distractorCursor);
                    return;
                }
            }

            ShowCursor(_activeCursor);
        }

        /// <summary>
        /// A null texture restores the operating system cursor; otherwise the normal texture is
        /// used with its hotspot 2 pixels in from the top-left corner.
        /// </summary>
        public void UpdateSystemCursor()
        {
            bool systemCursor = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().SystemCursor;
            if (systemCursor)
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(_normalCursor, new Vector2(2, 2), CursorMode.Auto);
            }
        }

        /// <summary>
        /// Reads the profile on every call, so a change to the system cursor option takes effect on
        /// the next event.
        /// </summary>
        private void ShowCursor(Texture2D cursorTexture)
        {
            bool systemCursor = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().SystemCursor;
            if (systemCursor)
            {
                return;
            }
            Cursor.SetCursor(cursorTexture, new Vector2(2, 2), CursorMode.Auto);
        }
    }
}
