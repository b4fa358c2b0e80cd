/*
 * Shows a health component as a row of bars, one for each click hit it can still take. It plays a
 * kick sound, or a death sound when no hits remain. It subscribes to all health events from Awake
 * to OnDestroy and reacts only to those about its own component.
 */
using Belmera.Game.LevelObject.Components.Health;
using Belmera.Utils.Singleton;
using UnityEngine;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.AudioComponent;

namespace Zenritix.UI {
    public class CockroachHealth : MonoBehaviour {
        [SerializeField] private HealthComponent _healthComponent;
        [SerializeField] private GameObject[] _healthBars;
        [SerializeField] private AudioData _kickSound;
        [SerializeField] private AudioData _deathSound;

        private AudioComponent _audioComponent;

        private void Awake() {
            _audioComponent = GetComponentInParent<AudioComponent>();

            SceneSingleton<EventManager>.Instance.AddEventListener<HealthComponentEvent>(OnHealthEvent);        
        }
        
        private void OnDestroy() {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<HealthComponentEvent>(OnHealthEvent);
        }

        private void UpdateHealth() {
            float health = _healthComponent.CurrentHealth;
            float damage = _healthComponent.ClickDamage;
            // Example: health 25 with ClickDamage 10 gives Floor(2.5) = 2, so bars 0 and 1 are
            // active and the rest are hidden.
            float hitsLeft = Mathf.Floor(health / damage);
            
            for(int i = 0; i < _healthBars.Length; i++) {
                GameObject healthBar = _healthBars[i];
                healthBar.SetActive(i < hitsLeft);
            }

            // Without an AudioComponent on this object or a parent, the bars are still updated but
            // no sound is played.
            if(_audioComponent == null) {
                return;
            }
            // Zero hits left counts as death, even when some health remains below one click's
            // damage.
            SceneSingleton<AudioManager>.Instance.PlaySound(_audioComponent, hitsLeft > 0f ? _kickSound : _deathSound);

        }

        private void OnHealthEvent(HealthComponentEvent healthComponentEvent) {
            if(healthComponentEvent.Target == _healthComponent) {                
                UpdateHealth();
            }
        }
    }

}
