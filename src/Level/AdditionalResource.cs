/*
 * Shows one resource's icon and its current level count. It listens for resource value events only
 * while enabled. It updates the count text only for events about its own resource, and only while
 * that count is above zero.
 */
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level {
    public class AdditionalResource : MonoBehaviour {
        [SerializeField] private Image _resourceImage;
        [SerializeField] private Text _resourceCount;

        private Resource _resource;

        private void OnEnable() {
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        private void OnDisable() {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        }

        public void SetResource(Sprite sprite, Resource resource) {
            _resource = resource;
            _resourceImage.sprite = sprite;
            _resourceImage.SetNativeSize();
            // The count is read from the level when the resource is assigned, so the text is right
            // before any event arrives.
            _resourceCount.text = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource).ToString();
        }

        private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent) {
            if(resourceValueEvent.Target.Resource != _resource) {
                return;
            }

            float count = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource);

            // A count of zero or below leaves the old text. AdditionalResourcesPanel frees this
            // entry in that case.
            if(count > 0f ) {
                _resourceCount.text = count.ToString();
            }
        }
    }
}
