/*
 * Plays the configured sound through the scene audio manager on every pointer click on this
 * object, passing null as the first argument.
 */
using Belmera.Common.Audio;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zenritix.UI {
    public class ButtonClickSound : MonoBehaviour, IPointerClickHandler {
        [SerializeField] private AudioData _audioData;

        public void OnPointerClick(PointerEventData eventData) {
            SceneSingleton<AudioManager>.Instance.PlaySound(null, _audioData);
        }
    }
}
