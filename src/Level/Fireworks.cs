/*
 * Keeps the child effects hidden until the level is won, then waits for every dialog to be shown
 * before playing the fireworks sound and enabling the children. The wait is a coroutine that polls
 * the dialogs UI every 0.1 s. OnDestroy stops the sound and the coroutine and removes the level
 * event listener.
 */
using Zenritix.Level.Dialogs;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using System.Collections;
using UnityEngine;

namespace Zenritix.Level
{
    public class Fireworks : MonoBehaviour
    {
        [SerializeField]
        private AudioData _fireworksSound;
        /// <summary>
        /// Set only once the fireworks start; while it is null, OnDestroy has no sound to stop.
        /// </summary>
        private AudioSource _fireworksAudioSource;
        [SerializeField]
        private DialogsUI _dialogs;
        private Coroutine _coroutine;

        private void Awake()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnDestroy()
        {
            if (_fireworksAudioSource != null)
            {
                SceneSingleton<AudioManager>.Instance.StopSound(_fireworksAudioSource);
            }
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
            }
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnLevelEvent(LevelEvent levelEvent)
        {
            if (levelEvent.EventSubtype == LevelEventType.Win)
            {
                _coroutine = StartCoroutine(WaitForShow());
            }
        }

        private IEnumerator WaitForShow()
        {
            // One wait object is reused for every poll instead of being allocated on each loop.
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            while (!_dialogs.IsAllDialogsShown())
            {
                yield return wait;
            }
            _fireworksAudioSource = SceneSingleton<AudioManager>.Instance.PlaySound(null, _fireworksSound);
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
