/*
 * Shows the time left in the level as a shrinking bar with three star markers that drop off as
 * time thresholds pass. Awake places three pooled stars along the bar from the ZenritixLevelConfig
 * times, then starts a coroutine that polls the Level's current time every 0.1 seconds. Queue
 * order matters: the three-star marker comes out first, then the two-star, then the one-star,
 * which matches the Count checks in the loop. A warning sound starts 30 seconds before OneStarTime
 * and stops once that time passes or when the object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Audio;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class LevelTimer : MonoBehaviour
    {
        [SerializeField]
        private Image _progressBar;

        [SerializeField]
        private RectTransform _particles;

        [SerializeField]
        private GameObject _starPrefab;

        [SerializeField]
        private AudioData _timeIsUpSound;

        [SerializeField]
        private AudioData _starOffSound;
        
        private AudioSource _soundSource;
        
        /// <summary>
        /// Width of the particles' parent. It maps progress 0..1 to an x offset from -width/2 to
        /// +width/2.
        /// </summary>
        private float _parentWidth;

        private Queue<Animator> _levelStars;

        private void Awake()
        {
            _progressBar.fillAmount = 1.0f;
            
            _parentWidth = ((RectTransform)_particles.parent).rect.width;
            // The particles start at the right edge, which matches a full bar (progress 1).
            _particles.anchoredPosition = new Vector2(_parentWidth / 2, 0);

            var starPrefabCachable = _starPrefab.GetComponent<CachablePrefab>();
            
            _levelStars = new Queue<Animator>();
            GameObject star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(starPrefabCachable);
            _levelStars.Enqueue(star.GetComponent<Animator>());
            star.transform.SetParent(_progressBar.transform, false);

            ZenritixLevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as ZenritixLevelConfig;

            // The x position is a fraction of the bar's width. With OneStarTime 120 and
            // ThreeStarsTime 60, (120-60)/120 = 0.5, so the star sits halfway along, which is
            // exactly where the fill ends when the time reaches 60.
            star.transform.localPosition = new Vector3(((levelConfig.OneStarTime - levelConfig.ThreeStarsTime) / levelConfig.OneStarTime) * ((RectTransform)_progressBar.transform).rect.width, 0, 0);

            star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(starPrefabCachable);
            _levelStars.Enqueue(star.GetComponent<Animator>());
            star.transform.SetParent(_progressBar.transform, false);
            star.transform.localPosition = new Vector3(((levelConfig.OneStarTime - levelConfig.TwoStarsTime) / levelConfig.OneStarTime) * ((RectTransform)_progressBar.transform).rect.width, 0, 0);

            star = SceneSingleton<PrefabsCache>.Instance.GetCachedInstanceForPrefab(starPrefabCachable);
            _levelStars.Enqueue(star.GetComponent<Animator>());
            star.transform.SetParent(_progressBar.transform, false);
            // The one-star marker sits at 0, where the fill runs out at OneStarTime.
            star.transform.localPosition = new Vector3(0, 0, 0);

            StartCoroutine(UpdateCoroutine());
        }

        private void OnDestroy()
        {
            if (_soundSource != null)
            {
                SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
            }
        }

        private IEnumerator UpdateCoroutine()
        {
            ZenritixLevelConfig levelConfig = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as ZenritixLevelConfig;
            var wait = new WaitForSeconds(0.1f);

            // The loop ends once all three stars are gone, that is after the time passes
            // OneStarTime; after that the bar and particles stop updating.
            while (_levelStars.Count > 0)
            {
                yield return wait;

                var levelTime = SceneSingleton<Belmera.Game.Level.Level>.Instance.CurrentLevelTime;

                // The clamp keeps progress within 0..1. With OneStarTime 120, a time of 30 gives
                // 90/120 = 0.75, and a time of 150 clamps to 0.
                var levelProgress = Mathf.Clamp(levelConfig.OneStarTime - levelTime, 0, levelConfig.OneStarTime) / levelConfig.OneStarTime;

                _progressBar.fillAmount = levelProgress;

                _particles.anchoredPosition = new Vector2((_parentWidth * levelProgress) - (_parentWidth / 2), 0);

                // The else-if chain removes at most one star per tick. The Count checks make sure
                // each threshold only removes its own star.
                if (_levelStars.Count == 3 && levelTime > levelConfig.ThreeStarsTime)
                {
                    _levelStars.Dequeue().Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                }
                else if (_levelStars.Count == 2 && levelTime > levelConfig.TwoStarsTime)
                {
                    _levelStars.Dequeue().Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                }
                else if (_levelStars.Count == 1 && levelTime > levelConfig.OneStarTime)
                {
                    _levelStars.Dequeue().Play("Disappear");
                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _starOffSound);
                }

                // _soundSource also acts as a flag, so the warning starts only once. With
                // OneStarTime 120 it starts on the first tick past 90 and stops on the first tick
                // past 120.
                if (_soundSource == null && levelTime > levelConfig.OneStarTime - 30)
                {
                    _soundSource = SceneSingleton<AudioManager>.Instance.PlaySound(null, _timeIsUpSound);
                }
                else if (_soundSource != null && levelTime > levelConfig.OneStarTime)
                {
                    SceneSingleton<AudioManager>.Instance.StopSound(_soundSource);
                    _soundSource = null;
                }
            }
        }
    }
}
