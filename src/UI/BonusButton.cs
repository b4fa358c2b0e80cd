/*
 * Runs a bonus button through three states. While cooling down it is not clickable and its fill
 * grows with elapsed time. When ready it becomes clickable. While active the bonus runs and the
 * fill grows over the bonus Duration. SetBonus stores the bonus and its sprites and starts the
 * cooldown. Activate works only while the button is clickable. Update advances the shared timer
 * only while the level has started and is not paused, and switches states when the fill reaches
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using Belmera.Game.Bonuses;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using Belmera.Game.Level;
using Belmera.Common.Events;
using Belmera.Common.Audio;

namespace Zenritix.UI {
    public class BonusButton : MonoBehaviour {
        [SerializeField] private Image _backgroundImage;
        [SerializeField] private Image _image;
        [SerializeField] private Button _button;
        private Bonus _bonus;
        [SerializeField] private AudioData _activateSound;
        [SerializeField] private AudioData _deactivateSound;

        private bool _bonusActive;
        /// <summary>
        /// Cooldown length in seconds. It is divided into the elapsed time to get the fill amount.
        /// </summary>
        private float _cooldown;
        /// <summary>
        /// Elapsed time in the current phase. Both the active and cooldown phases share it, and it
        /// is reset to zero when either phase ends.
        /// </summary>
        private float _currentCooldown;
        private Sprite _normalSprite;
        private Sprite _disabledSprite;
        private Animator _animator;

        void Awake() {
            _animator = GetComponent<Animator>();
        }

        private void OnEnable() {
            SceneSingleton<EventManager>.Instance.AddEventListener<BonusEvent>(OnBonusEvent);
        }

        private void OnDisable() {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<BonusEvent>(OnBonusEvent);
        }

        public void SetBonus(Bonus bonus, float cooldown, Sprite normalSprite, Sprite disabledSprite, 
                             Sprite highlightSprite, Sprite pressedSprite) {
            _bonus = bonus;            
            _normalSprite = normalSprite;
            _disabledSprite = disabledSprite;
            // The highlight and pressed sprites become the button's sprite-swap states. Normal and
            // disabled sprites are swapped by hand in the state methods.
            _button.spriteState = new SpriteState() { highlightedSprite = highlightSprite, pressedSprite = pressedSprite };
            _cooldown = cooldown;

            SetStateForCooldown();
        }

        public void Activate() {
            // Only the ready state is clickable. This blocks a second activation while the bonus
            // is active or cooling down.
            if(!_button.interactable) {
                return;
            }
            _bonusActive = true;
            _bonus.Activate();
            SetStateForActive();

            SceneSingleton<AudioManager>.Instance.PlaySound(null, _activateSound);
        }

        private void SetStateForCooldown() {
            // During cooldown the background shows the disabled sprite and the fill shows the
            // normal sprite. The active state swaps these two.
            _backgroundImage.sprite = _disabledSprite;
            _image.fillAmount = 0;
            _image.sprite = _normalSprite;
            _button.interactable = false;
        }

        private void SetStateForActive() {
            _animator.Play("Active");
            _backgroundImage.sprite = _normalSprite;
            _image.sprite = _disabledSprite;
            _image.fillAmount = 0;
            _button.interactable = false;
        }

        void Update() {
            // A clickable button is in the ready state and has nothing to time.
            if(_button.interactable || SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused || !SceneSingleton<Belmera.Game.Level.Level>.Instance.Started) {
                return;
            }
            // deltaTime is scaled by timeScale, so slow motion slows the cooldown as well.
            _currentCooldown += Time.deltaTime;
            if(_bonusActive) {
                // Example: with a Duration of 5, after 2.5 seconds the fill is 0.5.
                // Image.fillAmount is clamped to 1, so the check below fires on the first frame
                // the timer reaches 5.
                _image.fillAmount = _currentCooldown / _bonus.Duration;
                if(_image.fillAmount >= 1f) {
                    _bonusActive = false;
                    _currentCooldown = 0f;
                    _animator.Play("Deactivate");
                    SetStateForCooldown();

                    SceneSingleton<AudioManager>.Instance.PlaySound(null, _deactivateSound);
                }
            } else {
                // Example: with a cooldown of 10, after 4 seconds the fill is 0.4. Once it reaches
                // 1 the button becomes clickable and the timer resets for the next active phase.
                _image.fillAmount = _currentCooldown / _cooldown;
                if(_image.fillAmount >= 1f) {
                    _button.interactable = true;
                    _animator.Play("ReadyToUse");
                    _currentCooldown = 0f;
                }                
            }
        }

        private void OnBonusEvent(BonusEvent bonusEvent) {
            if(bonusEvent.Target != _bonus) {
                return;
            }            
        }
    }
}
