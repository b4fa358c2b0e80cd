/*
 * Shows how close the level is to a resource-based loss condition. Awake hides the bar, then
 * checks the level's LooseConditions against each configured LooseBarConfiguration. The first
 * condition whose trigger appears in a configuration supplies the resource and threshold, shows
 * the bar and applies that configuration's sprites and particle colour. Update then eases the fill
 * toward the current resource count divided by the threshold and keeps the particles on the fill
 * edge. If no condition matches, the object stays inactive and Unity never calls Update.
 */
using System;
using System.Collections.Generic;
using Belmera.Common.Triggers;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class LooseBar : MonoBehaviour
    {
        /// <summary>
        /// Inspector-set look for one group of loss triggers: the bar sprite, the icon and the
        /// particle colour used when one of these triggers is the level's condition.
        /// </summary>
        [Serializable]
        public class LooseBarConfiguration
        {
            [SerializeField]
            private BaseTrigger[] _looseTriggers;

            [SerializeField]
            private Sprite _barSprite;

            [SerializeField]
            private Sprite _barIcon;

            [SerializeField]
            private Color _particleColor;

            public BaseTrigger[] LooseTriggers => _looseTriggers;
            public Sprite BarSprite => _barSprite;
            public Sprite BarIcon => _barIcon;
            public Color ParticleColor => _particleColor;
        }

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private Image _bar;

        [SerializeField]
        private ParticleSystem _particleSystem;

        [SerializeField]
        private List<LooseBarConfiguration> _configurations;

        private RectTransform _particleRectTransform;

        private float _parentWidth;

        private Resource _resource;
        private float _resourceCount;
        /// <summary>
        /// Index of the matched configuration. It stays 0 when nothing matched, the same value as a
        /// match on the first entry.
        /// </summary>
        private int _currentConfigurationIndex;

        private float _targetLooseProgress;

        private void Awake()
        {
            gameObject.SetActive(false);

            _particleRectTransform = (RectTransform)_particleSystem.transform;

            // Conditions form the outer loop, so the earliest matching condition wins;
            // configuration order only decides among configurations for that condition.
            foreach (LevelCondition condition in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.LooseConditions)
            {
                for (var index = 0; index < _configurations.Count; index++)
                {
                    LooseBarConfiguration configuration = _configurations[index];
                    // Only resource-value triggers carry a resource. For any other type this is
                    // null and matches no configured trigger, so the condition is skipped.
                    var conditionTrigger = condition.Trigger as ResourceValueTrigger;
                    var found = false;

                    foreach (BaseTrigger looseTrigger in configuration.LooseTriggers)
                    {
                        if (looseTrigger != conditionTrigger)
                        {
                            continue;
                        }

                        found = true;

                        break;
                    }

                    if (found == false)
                    {
                        continue;
                    }

                    _resource = conditionTrigger.Resource;
                    _resourceCount = conditionTrigger.ResourceCount;

                    gameObject.SetActive(true);

                    _parentWidth = ((RectTransform)_particleRectTransform.parent).rect.width;

                    _particleRectTransform.anchoredPosition = new Vector2(_parentWidth / 2, 0);

                    // Progress is the resource count over the threshold; for example 30 against a
                    // threshold of 100 gives 0.3.
                    _targetLooseProgress = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource) / _resourceCount;

                    _bar.fillAmount = _targetLooseProgress;
                    
                    _particleRectTransform.anchoredPosition = new Vector2((_parentWidth * _targetLooseProgress) - _parentWidth / 2, 0);

                    _particleSystem.startColor = configuration.ParticleColor;

                    _bar.sprite = configuration.BarSprite;
                    _icon.sprite = configuration.BarIcon;

                    _currentConfigurationIndex = index;

                    return;
                }
            }
        }

        public int CurrentConfigurationIndex => _currentConfigurationIndex;

        private void Update()
        {
            if (gameObject.activeInHierarchy == false)
            {
                return;
            }

            _targetLooseProgress = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource) / _resourceCount;

            if (Math.Abs(_bar.fillAmount - _targetLooseProgress) < float.Epsilon)
            {
                return;
            }

            // Each frame closes a fifth of the remaining gap. Going from 0.3 toward 0.8, the fill
            // runs 0.4, 0.48, 0.544 and so on, so the speed depends on the frame rate.
            _bar.fillAmount += (_targetLooseProgress - _bar.fillAmount) / 5;

            // The particles follow the eased fill, not the target; a fill of 0.5 puts them at x 0,
            // the centre of the parent.
            _particleRectTransform.anchoredPosition = new Vector2((_parentWidth * _bar.fillAmount) - _parentWidth / 2, 0);
        }
    }
}
