/*
 * Displays tutorial hints. On Awake it starts every tutorial of the level config listening and
 * subscribes to LevelConditionEvent; when an event's target is one of those tutorials, it shows
 * that hint. ShowTutorial places the arrows and text window according to the tutorial's tags, sets
 * _currentTutorial and dispatches a Show TutorialEvent carrying the tutorial's list index.
 * HideTutorial clears the current hint and dispatches Hide with that index. A newer hint replaces
 * the one shown.
 */
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using Zenritix.Level.LevelObjectUI;
using Zenritix.Level.LevelObjectUI.ContextMenu;
using Zenritix.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.Tutorial
{
    public class TutorialUI : MonoBehaviour
    {
        [SerializeField]
        private GameObject _back;
        
        [SerializeField]
        private RectTransform _window;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private RectTransform[] _arrows;

        [SerializeField]
        private RectTransform _noiseBar;

        [SerializeField]
        private RectTransform _additionalResources;

        [SerializeField]
        private LevelObjectSelector _levelObjectSelector;

        /// <summary>
        /// Set only by a hint that was actually shown; HideTutorial does nothing while it is null.
        /// </summary>
        private Tutorial _currentTutorial;

        /// <summary>
        /// Reused buffer filled by GetLevelObjectsByTags for the tag-matched branch of
        /// ShowTutorial.
        /// </summary>
        private List<Belmera.Game.LevelObject.LevelObject> _levelObjects;

        private void Awake()
        {
            _levelObjects = new List<Belmera.Game.LevelObject.LevelObject>();
            HideContent();
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);

            foreach (Tutorial tutorial in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials)
            {
                tutorial.StartListen();
            }
        }

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Tutorial tutorial in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials)
            {
                // Matches by reference, so only the tutorial objects held in the level config
                // count.
                if (levelConditionEvent.Target != tutorial)
                    continue;

                ShowTutorial(tutorial);
                return;
            }
        }

        public void HideTutorial()
        {
            if (_currentTutorial == null)
                return;

            HideContent();
            Tutorial tutorial = _currentTutorial;
            // Cleared before dispatching, so a listener that reacts to Hide finds no current hint.
            _currentTutorial = null;
            // index ends as the position of the hidden tutorial in the Tutorials sequence, e.g. 2
            // for the third one.
            int index = -1;
            foreach (Tutorial t in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials)
            {
                ++index;
                if (t == tutorial)
                    break;
            }

            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Hide, index));
        }

        private void HideContent()
        {
            _back.SetActive(false);
            _window.gameObject.SetActive(false);
            foreach (var arrow in _arrows)
            {
                // Resets the 90° turn that the AdditionalResource branch gives the first arrow, so
                // the next hint does not inherit it.
                arrow.transform.localEulerAngles = Vector3.zero;
                arrow.gameObject.SetActive(false);
            }
        }

        private void ShowTutorial(Tutorial tutorial)
        {
            ZenritixPlayerProfile profile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();

            // A persistent "tutorial" count of zero turns hints off: nothing is shown,
            // _currentTutorial is not set and no Show event goes out.
            if (profile.GetPersistentResourceCount("tutorial") < float.Epsilon)
                return;

            _currentTutorial = tutorial;

            // Arrows of a hint still shown are put back first.
            HideContent();
            _back.SetActive(true);
            _window.gameObject.SetActive(true);
            Vector3 windowPosition = Vector3.zero;
            // Only the first matching tag among NoiseBar, AdditionalResource and BuildFarm is
            // used, checked in that order; other tags fall through to the level-object search.
            // These three branches use only the first arrow.
            if (tutorial.TagCollection.Contains("NoiseBar".Yield()))
            {
                RectTransform arrowTransform = _arrows[0];
                arrowTransform.position = _noiseBar.position + new Vector3(1f, 0.5f, 0f);
                arrowTransform.gameObject.SetActive(true);

                windowPosition = _noiseBar.position + new Vector3(2f, 1.5f, 0f);
            }
            else if (tutorial.TagCollection.Contains("AdditionalResource".Yield()))
            {
                RectTransform arrowTransform = _arrows[0];
                arrowTransform.position = _additionalResources.position + new Vector3(-1f, 0f, 0f);
                arrowTransform.gameObject.SetActive(true);

                windowPosition = _additionalResources.position + new Vector3(-3f, 0f, 0f);
                arrowTransform.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            }
            else if (tutorial.TagCollection.Contains("BuildFarm".Yield()))
            {
                ContextMenuButton[] contextMenuButtons = FindObjectsOfType<ContextMenuButton>();

                Vector3 pos = Vector3.zero;
                foreach (var contextMenuButton in contextMenuButtons)
                {
                    // If no context menu button has a task named BuildFarm, pos stays at zero and
                    // the arrow and window are placed around the world origin.
                    if (contextMenuButton.Task.name != "BuildFarm")
                        continue;

                    pos = contextMenuButton.gameObject.transform.position;
                    break;
                }
                
                RectTransform arrowTransform = _arrows[0];
                arrowTransform.position = pos + new Vector3(-1.1f, 1.2f, 0f);
                arrowTransform.gameObject.SetActive(true);

                windowPosition = pos + new Vector3(0f, 2f, 0f);

            }
            else
            {
                SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectsByTags(tutorial.TagCollection, ref _levelObjects);

                if (_levelObjects.Count > 0)
                {
                    // The window starts one unit above the first object. The loop then moves x
                    // toward each arrow in turn and keeps y one unit above the highest arrow.
                    windowPosition = _levelObjectSelector.GetPosition(_levelObjects[0], null).Item1 + new Vector3(0f, 1f, 0f);
                    for (int i = 0; i < _levelObjects.Count; i++)
                    {
                        var arrowTransform = _arrows[i];
                        arrowTransform.position = _levelObjectSelector.GetPosition(_levelObjects[i], null).Item1;
                        arrowTransform.gameObject.SetActive(true);
                        windowPosition.x += arrowTransform.position.x;
                        // This is a running half-way step, not a mean: objects at x = 2 and x = 6
                        // give (2+2)/2 = 2, then (2+6)/2 = 4, so later objects weigh more.
                        windowPosition.x /= 2f;
                        windowPosition.y = Mathf.Max(windowPosition.y, arrowTransform.position.y + 1f);
                    }

                    // A window above y = 3 is moved 6 units down, e.g. y = 4 becomes -2. Past x =
                    // ±5 it is nudged one unit back toward the centre.
                    if (windowPosition.y > 3f)
                    {
                        windowPosition.y -= 6f;
                    }

                    if (windowPosition.x > 5f)
                    {
                        windowPosition.x -= 1;
                    }

                    if (windowPosition.x < -5f)
                    {
                        windowPosition.x += 1;
                    }
                }
                else
                {
                    // No matching object puts the window at the world origin with no arrows.
                    windowPosition = Vector3.zero;
                }
            }

            _window.transform.position = windowPosition;

            _text.text = SceneSingleton<LocalizationManager>.Instance.GetString(tutorial.Text);

            int index = -1;

            foreach (Tutorial t in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials)
            {
                ++index;
                if (t == tutorial)
                    break;
            }
            // index is found the same way as in HideTutorial, so the Show and Hide events for one
            // tutorial carry the same target.
            SceneSingleton<EventManager>.Instance.DispatchEvent(new TutorialEvent(TutorialEventType.Show, index));
        }

        private void OnDestroy()
        {
            EventManager instance = SceneSingleton<EventManager>.Instance;
            if (instance != null)
                instance.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);

            // Tutorials are told to stop listening only while the Level singleton still exists.
            // This check is separate from the EventManager check above.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null)
                return;

            foreach (Tutorial tutorial in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Tutorials)
            {
                tutorial.StopListen();
            }
        }
    }
}
