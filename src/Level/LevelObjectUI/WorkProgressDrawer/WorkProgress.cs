/*
 * Fills a progress bar for one WorkComponent and returns its own instance to the PrefabsCache when
 * that work ends. Show stores the component, subscribes to WorkComponentEvent and sets the
 * starting fill. STATE_UPDATED events for that component refresh the fill, and any other subtype
 * unsubscribes and frees the bar.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Work;
using Belmera.Utils.Cache;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.LevelObjectUI.WorkProgressDrawer
{
    public class WorkProgress : MonoBehaviour
    {
        [SerializeField]
        private Image _bar;

        private WorkComponent _workComponent;

        public WorkComponent WorkComponent => _workComponent;

        public void Show(WorkComponent workComponent)
        {
            _workComponent = workComponent;

            // Work shorter than one second gets no bar: the instance is freed at once, and no
            // listener is added.
            if (workComponent.WorkTime < 1f)
            {
                Hide();
            }
            else
            {
                SceneSingleton<EventManager>.Instance
                    .AddEventListener<WorkComponentEvent>(OnWorkComponentEvent);

                _bar.fillAmount = workComponent.WorkProgress;
            }
        }

        private void OnWorkComponentEvent(WorkComponentEvent workComponentEvent)
        {
            // Every live bar receives every component's events, so this filter keeps only the
            // events for its own component.
            if (workComponentEvent.Target != _workComponent)
            {
                return;
            }

            if (workComponentEvent.EventSubtype == WorkComponentEventType.STATE_UPDATED)
            {
                _bar.fillAmount = workComponentEvent.Target.WorkProgress;
            }
            else
            {
                SceneSingleton<EventManager>.Instance?.RemoveEventListener<WorkComponentEvent>(OnWorkComponentEvent);

                Hide();
            }
        }

        private void Hide()
        {
            // The reference is cleared before the instance goes back to the pool, so a reused bar
            // has no target until Show is called again.
            _workComponent = null;

            SceneSingleton<PrefabsCache>.Instance?
                .FreeCachedInstance(GetComponent<CachablePrefab>());
        }
    }
}
