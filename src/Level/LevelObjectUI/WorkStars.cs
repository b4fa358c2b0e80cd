/*
 * Plays a one-shot burst: Show plays a sound and turns particle emission on for 0.2 seconds. After
 * a further 2 seconds the instance goes back to the PrefabsCache. Each coroutine starts the next,
 * so the whole effect lasts about 2.2 seconds.
 */
using System.Collections;
using Belmera.Common.Audio;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level.LevelObjectUI
{
    public class WorkStars : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _particleSystem;

        [SerializeField]
        private AudioData _sound;
        
        public void Show()
        {
            SceneSingleton<AudioManager>.Instance.PlaySound(null, _sound);
            
            _particleSystem.enableEmission = true;

            StartCoroutine(StopEmit());
        }
        
        private IEnumerator StopEmit()
        {
            yield return new WaitForSeconds(0.2f);

            _particleSystem.enableEmission = false;

            StartCoroutine(ReleaseEmit());
        }

        private IEnumerator ReleaseEmit()
        {
            // Particles already emitted keep playing during this wait; the instance is freed only
            // after it ends.
            yield return new WaitForSeconds(2);

            SceneSingleton<PrefabsCache>.Instance.FreeCachedInstance(GetComponent<CachablePrefab>());
        }
    }
}
