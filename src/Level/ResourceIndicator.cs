/*
 * Keeps a Text label on the same object showing the level's count of one resource. SetResource
 * binds the resource, writes the count at once, and then refreshes it on every ResourceValueEvent,
 * whatever resource that event is about. Awake must have fetched the Text before SetResource is
 * called.
 */
using Belmera.Common.Events;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class ResourceIndicator : UnityEngine.MonoBehaviour
    {
        private Belmera.Game.Resources.Resource _resource;

        private Text _text;

        private void Awake()
        {
            _text = GetComponent<Text>();
        }

        public void SetResource(Belmera.Game.Resources.Resource resource)
        {
            _resource = resource;
            UpdateResources();
            SceneSingleton<EventManager>.Instance.AddEventListener<ResourceValueEvent>(OnResources);
        }

        private void OnDestroy()
        {
            EventManager instance = SceneSingleton<EventManager>.Instance;
            // Instance can be null here, so unsubscribing is skipped instead of failing.
            if (instance == null)
                return;
            instance.RemoveEventListener<ResourceValueEvent>(OnResources);
        }

        private void OnResources(ResourceValueEvent levelEvent)
        {
            UpdateResources();
        }

        private void UpdateResources()
        {
            var resourceCount = SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(_resource);
            _text.text = resourceCount.ToString();
        }
    }
}
