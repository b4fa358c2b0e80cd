/*
 * Sets a Button's interactable state to whether the level in _activeAfterLevel is complete in the
 * active profile. Awake runs this check once, then subscribes so that every LevelUnlockEvent
 * repeats it. OnDestroy removes the subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils;
using Belmera.Utils.Singleton;

namespace Zenritix.UI.Map
{
    public class LevelCheck : MonoBehaviour
    {
        [SerializeField]
        private SceneField _activeAfterLevel;
        
        private Button _button;

        public bool Active
        {
            // Returns the same value as IsActive; both read the interactable flag that Awake
            // assigns, so neither can be used before Awake has run.
            get { return _button.interactable; }
        }

        protected SceneField ActiveAfterLevel
        {
            get { return _activeAfterLevel; }
        }

        protected Button Button
        {
            get { return _button; }
        }

        public bool IsActive()
        {
            return _button.interactable;
        }
        
        protected virtual void Awake()
        {
            _button = GetComponent<Button>();
            
            // Called with no event to set the initial state before any unlock is dispatched.
            OnLevelUnlock();

            EventManager.Instance.AddEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        private void OnDestroy()
        {
            var eventManager = EventManager.Instance;

            // If no EventManager instance is returned, there is no listener to remove.
            if (eventManager == null)
            {
                return;
            }
            
            eventManager.RemoveEventListener<LevelUnlockEvent>(OnLevelUnlock);
        }

        private void OnLevelUnlock(LevelUnlockEvent levelUnlockEvent = null)
        {
            _button.interactable = ProfileManager.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetLevelResult(_activeAfterLevel.SceneName).Complete;
        }
    }
}
