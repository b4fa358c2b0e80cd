/*
 * A loading screen that persists across scene loads and is visible only while SceneSwitcher
 * reports a switch. Each time it becomes active, it spawns one random insect from _insects under
 * _insectContainer, and it destroys that insect when hidden. Its fill bar follows load progress.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Common.SceneManagement;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI
{
    public class Preloader : MonoBehaviour
    {
        [SerializeField]
        private Image _progress;

        [SerializeField]
        private RectTransform _insectContainer;
        
        [SerializeField]
        private List<GameObject> _insects;

        private GameObject _insect;

        private void Awake()
        {
            // Starts hidden; only the SwitchStart event turns it on.
            DontDestroyOnLoad(gameObject);
            gameObject.SetActive(false);

            EventManager.Instance.AddEventListener<SceneSwitcherEvent>(OnSceneSwitcherEvent);
        }

        private void OnEnable()
        {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count-1 can be picked.
            _insect = Instantiate(_insects[UnityEngine.Random.Range(0, _insects.Count)]);
            _insect.transform.SetParent(_insectContainer, false);
        }

        private void OnDisable()
        {
            Destroy(_insect);
            _insect = null;
        }

        private void OnSceneSwitcherEvent(SceneSwitcherEvent sceneSwitcherEvent)
        {
            switch (sceneSwitcherEvent.EventSubtype)
            {
                case SceneSwitcherEventType.SwitchStart:
                    _progress.fillAmount = 0f;
                    gameObject.SetActive(true);
                    break;
                case SceneSwitcherEventType.SceneUnload:
                    gameObject.SetActive(false);
                    break;
                case SceneSwitcherEventType.SceneLoadProgress:
                    // Progress only moves forward: a report of 0.3 after 0.4 leaves the bar at
                    // 0.4. It resets to 0 on SwitchStart.
                    if (sceneSwitcherEvent.Progress > _progress.fillAmount)
                    {
                        _progress.fillAmount = sceneSwitcherEvent.Progress;
                    }
                    break;
                default:
                    // Any subtype other than these three throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
