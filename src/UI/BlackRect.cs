using DG.Tweening;
using Belmera.Utils.Singleton;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI {
    /// <summary>
    /// Scene-wide dimming overlay; the image starts disabled so it neither shows nor blocks clicks
    /// until Show is called.
    /// </summary>
    public class BlackRect : SceneSingleton<BlackRect> {
        private Image _image;
        public event Action OnClick = () => { };

        private Coroutine _hideCoroutine;
        private Sequence _hideSequence;

        protected override void Init() {
            _image = GetComponent<Image>();
            _image.enabled = false;
        }

        public void Show() {
            // A pending delayed hide, or its running fade-out, would switch the image off after
            // this fade-in, so it is stopped first.
            if(_hideCoroutine != null) {
                StopCoroutine(_hideCoroutine);
                _hideCoroutine = null;
            }
            _hideSequence?.Kill();
            _image.enabled = true;

            Sequence sequence = DOTween.Sequence();
            // Fades to black at 0.6 alpha over half a second.
            sequence.Append(_image.DOColor(new Color(0f, 0f, 0f, 0.6f), 0.5f));
            sequence.Play();
        }

        public void Hide() {
            // Repeated Hide calls while one is pending start no second coroutine.
            if(_hideCoroutine == null) {
                _hideCoroutine = StartCoroutine(DelayedHide());
            }
        }



        /// <summary>
        /// Raises OnClick for whoever subscribed; the initial empty delegate keeps Invoke from
        /// failing with no subscribers.
        /// </summary>
        public void Click() {
            OnClick.Invoke();
        }

        private IEnumerator DelayedHide() {
            // During this 0.1 second wait a Show call can still cancel the hide.
            yield return new WaitForSeconds(0.1f);
            Sequence sequence = _hideSequence = DOTween.Sequence();
            sequence.Append(_image.DOColor(new Color(0f, 0f, 0f, 0f), 0.5f));
            // The image is disabled only after the fade ends, so it keeps catching clicks while
            // fading.
            sequence.AppendCallback(() => { _image.enabled = false; });
            sequence.Play();

            // Cleared right after the fade starts; a Show during the fade kills the fade instead.
            _hideCoroutine = null;
        }
    }
}
