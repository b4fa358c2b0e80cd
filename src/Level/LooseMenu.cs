/*
 * Shows the loss window once per level. It listens for level events, and the first Loosed event
 * unsubscribes it and calls Show. Show plays the loss sound and fills the header, description and
 * image from three parallel arrays, chosen by the loose bar's current configuration index. It then
 * pauses the level.
 */
using JetBrains.Annotations;
using Belmera.Common.Audio;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.LevelObject;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level
{
    public class LooseMenu : Zenritix.UI.Window
    {
        [SerializeField]
        private LooseBar _looseBar;

        [SerializeField]
        private Sprite[] _sprites;

        [SerializeField]
        private string[] _headers;

        [SerializeField]
        private string[] _descriptions;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private Text _header;

        [SerializeField]
        private Text _description;

        [SerializeField]
        private AudioData _looseSound;

        private void Awake()
        {
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnDestroy()
        {
            EventManager instance = SceneSingleton<EventManager>.Instance;
            if (instance == null)
                return;
            instance.RemoveEventListener<LevelEvent>(OnLevelEvent);
        }

        private void OnLevelEvent(LevelEvent levelEvent)
        {
            if (levelEvent.EventSubtype != LevelEventType.Loosed)
                return;
            // Removing the listener before showing means a later Loosed event cannot show the
            // window a second time.
            SceneSingleton<EventManager>.Instance.RemoveEventListener<LevelEvent>(OnLevelEvent);
            Show();
        }

        public override void Show()
        {
            base.Show();
            SceneSingleton<AudioManager>.Instance.PlaySound(null, _looseSound);
            // _headers, _descriptions and _sprites are indexed alike, so each array needs an entry
            // for every index the loose bar can report. Headers and descriptions hold localization
            // keys, not display text.
            _header.text = SceneSingleton<LocalizationManager>.Instance.GetString(_headers[_looseBar.CurrentConfigurationIndex]);
            _description.text = SceneSingleton<LocalizationManager>.Instance.GetString(_descriptions[_looseBar.CurrentConfigurationIndex]);
            _image.sprite = _sprites[_looseBar.CurrentConfigurationIndex];
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
        }
    }
}
