/*
 * Shows the level-complete window after a level ends. On a level with an evacuation waypoint, it
 * first waits until as many distinct tagged characters have entered triggers as were counted at
 * the end. Awake listens for level events. On the End event, OnLevelEvent either counts characters
 * and starts listening for level-object trigger events, or goes straight to WaitForShow.
 * WaitForShow drops both listeners and polls until the dialog UI reports every dialog shown, then
 * calls Show. Show awards stars from the level time and writes them into the active profile.
 * GoToTheMap plays optional end comics before switching scene.
 */
using System.Collections;
using System.Collections.Generic;
using Zenritix.UI;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.Road;
using Belmera.Utils.Singleton;
using Belmera.Utils.Tags;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class WinMenu : Window
    {
        [SerializeField]
        private Image _star1;

        [SerializeField]
        private Image _star2;

        [SerializeField]
        private Image _star3;

        /// <summary>
        /// If the road returns a nearest waypoint for this tag, the window waits for characters to
        /// arrive before it shows; otherwise it shows as soon as dialogs allow.
        /// </summary>
        [SerializeField]
        private TagCollection _evacuationTag;

        /// <summary>
        /// Each of the five character tags adds one to the count at level end when the level holds
        /// an object with it. A trigger entry by any object matching one of them counts as an
        /// arrival.
        /// </summary>
        [SerializeField]
        private TagCollection _friendTag;

        [SerializeField]
        private TagCollection _heroTag;

        [SerializeField]
        private TagCollection _axminsterTag;

        [SerializeField]
        private TagCollection _girlTag;

        [SerializeField]
        private TagCollection _mouseTag;
        
        [SerializeField]
        private Comics _comics;

        [SerializeField]
        private AudioData _winSound;

        [SerializeField]
        private Zenritix.Level.Dialogs.DialogsUI _dialogs;

        /// <summary>
        /// The number of heroes still to reach a trigger. It is counted once at level end, and each
        /// hero's first qualifying trigger entry lowers it by one.
        /// </summary>
        private int _heroesCount;

        /// <summary>
        /// Objects whose trigger entry has already been counted. It is never cleared, so it lasts
        /// as long as this component.
        /// </summary>
        private readonly HashSet<LevelObject> _arrivedHeroes = new HashSet<LevelObject>();

        /// <summary>
        /// Listening starts in Awake, so it happens once per component; OnDisable and Show remove
        /// it, and nothing here adds it back.
        /// </summary>
        private void Awake()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnDisable()
        {
            // Both listeners are removed, and ?. skips the call when no event manager instance is
            // returned.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
        }

        private void OnLevelEvent(LevelEvent levelEvent)
        {
            if (levelEvent.EventSubtype != LevelEventType.End)
            {
                return;
            }

            // Example: if only the friend and mouse objects exist, _heroesCount becomes 2, and the
            // window waits for two distinct tagged arrivals.
            if (SceneSingleton<Road>.Instance.GetNearestWaypoint(Vector3.zero, _evacuationTag) != null)
            {
                if (SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(_friendTag) != null)
                {
                    _heroesCount++;
                }

                if (SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(_heroTag) != null)
                {
                    _heroesCount++;
                }

                if (SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(_mouseTag) != null)
                {
                    _heroesCount++;
                }

                if (SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(_girlTag) != null)
                {
                    _heroesCount++;
                }

                if (SceneSingleton<Belmera.Game.Level.Level>.Instance.GetLevelObjectByTags(_axminsterTag) != null)
                {
                    _heroesCount++;
                }

                // This is subscribed only after counting, so trigger events that came before the
                // level ended are never counted. With no hero in the level there is no one to wait for.
                if (_heroesCount > 0)
                {
                    SceneSingleton<EventManager>.Instance.AddEventListener<LevelObjectEvent>(OnLevelObjectEvent);
                    return;
                }
            }

            // Reached when the road has no evacuation waypoint or no tagged character was found,
            // so the window shows without waiting.
            StartCoroutine(WaitForShow());
        }

        private void OnLevelObjectEvent(LevelObjectEvent levelObjectEvent)
        {
            if (levelObjectEvent.EventSubtype != LevelObjectEventType.TriggerEnter)
            {
                return;
            }

            if (!levelObjectEvent.Target.TagCollection.HasIntersection(_friendTag) &&
                !levelObjectEvent.Target.TagCollection.HasIntersection(_heroTag) &&
                !levelObjectEvent.Target.TagCollection.HasIntersection(_axminsterTag) &&
                !levelObjectEvent.Target.TagCollection.HasIntersection(_girlTag) &&
                !levelObjectEvent.Target.TagCollection.HasIntersection(_mouseTag))
            {
                return;
            }

            // A hero that enters a trigger again is not counted again.
            if (!_arrivedHeroes.Add(levelObjectEvent.Target))
            {
                return;
            }

            // Example: with a count of 2, the first arrival leaves 1 and returns. The second
            // reaches 0, removes this listener so later entries are ignored, and starts
            // WaitForShow.
            _heroesCount--;

            if (_heroesCount != 0)
            {
                return;
            }

            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);

            StartCoroutine(WaitForShow());
        }

        public override void Show()
        {
            base.Show();
            SceneSingleton<AudioManager>.Instance.PlaySound(null, _winSound);
            // The window's scale is reset to one before the Show animation plays.
            _window.transform.localScale = Vector3.one;

            ZenritixLevelConfig config = (ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

            gameObject.GetComponent<Animator>().Play("Show");

            float time = SceneSingleton<Belmera.Game.Level.Level>.Instance.CurrentLevelTime;

            // Each threshold the time exceeds hides one star and removes it from the count, so the
            // result is 0 to 3. Example: with thresholds of 60, 90 and 120 and a time of 100,
            // stars three and two hide and 1 star is earned.
            int starsCount = 3;

            if (time > config.ThreeStarsTime)
            {
                _star3.gameObject.SetActive(false);
                starsCount--;
            }

            if (time > config.TwoStarsTime)
            {
                _star2.gameObject.SetActive(false);
                starsCount--;
            }

            if (time > config.OneStarTime)
            {
                _star1.gameObject.SetActive(false);
                starsCount--;
            }

            // The result is keyed by the active scene's name in the active profile.
            LevelResult levelResult = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>()
                .GetLevelResult(SceneManager.GetActiveScene().name);

            levelResult.Complete = true;

            // Only a better result is stored, so replaying with fewer stars never lowers the saved
            // count.
            if (levelResult.StarsCount < starsCount)
            {
                levelResult.StarsCount = starsCount;
            }
            
            // Removing the level listener here means a later End event cannot start the flow
            // again.
            SceneSingleton<EventManager>.Instance.RemoveEventListener<LevelEvent>(OnLevelEvent);
        }

        private IEnumerator WaitForShow()
        {
            // Both listeners are dropped before polling, so no second coroutine can start while
            // this one waits.
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelObjectEvent>(OnLevelObjectEvent);
            
            // One WaitForSeconds is reused for every poll. There is no timeout; Show runs only
            // once the dialogs report all shown.
            WaitForSeconds wait = new WaitForSeconds(0.1f);

            while (!_dialogs.IsAllDialogsShown())
            {
                yield return wait;
            }

            Show();
        }

        public void GoToTheMap() 
        {
            ZenritixLevelConfig config = (ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
            // When end comic frames exist, SwitchScene is passed to the comics player as its
            // callback instead of running now.
            if (config.EndComicsFrames.Length > 0)
            {
                _comics.Show(config.EndComicsFrames, SwitchScene);
            }
            else 
            {
                SwitchScene();
            }
        }

        private void SwitchScene()
        {
            ZenritixLevelConfig config = (ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;
            // A null or empty NextScene is passed on as null.
            SceneSingleton<SceneSwitcher>.Instance.SwitchScene(config.NextScene == null || string.IsNullOrEmpty(config.NextScene) ? null : config.NextScene);
        }
    }
}
