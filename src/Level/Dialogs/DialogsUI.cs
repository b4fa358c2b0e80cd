/*
 * Shows the level's dialogs one at a time when their level conditions fire, pausing the level
 * until the player clicks the dimming overlay. Awake gives each distinct character, taken from the
 * dialog image name before the first underscore, its own image, paper and text slot in config
 * order, and starts every dialog listening. A matching condition event opens the dialog with a
 * pop-in scale tween. The Show event is dispatched and the overlay click is hooked to HideDialog
 * only after the tween ends. Hiding records the dialog as shown, unpauses and dispatches a Hide
 * event with the dialog's position in the config list.
 */
using DG.Tweening;
using Zenritix.UI;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.Level.Dialogs
{
    public class DialogsUI : MonoBehaviour
    {
        [SerializeField]
        private List<Image> _dialogImages;
        [SerializeField]
        private List<RectTransform> _dialogPapers;
        [SerializeField]
        private List<Text> _dialogTexts;
        [SerializeField]
        private GameObject _window;
        /// <summary>
        /// Maps a character name to a UI slot index; slot order follows the first appearance of
        /// each character in the config's dialog list.
        /// </summary>
        private Dictionary<string, int> _characterSlots;
        private Dialog _currentDialog;
        /// <summary>
        /// Dialogs already closed; used to refuse showing them again, and counted against the
        /// config to tell whether every dialog has been seen.
        /// </summary>
        private List<LevelCondition> _dialogsShown;

        public bool IsAllDialogsShown()
        {
            // Compares counts only. Each dialog enters the list at most once, because ShowDialog
            // refuses dialogs already in it.
            return _dialogsShown.Count == SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs.Count();
        }

        private void Awake()
        {
            _dialogsShown = new List<LevelCondition>();
            _characterSlots = new Dictionary<string, int>();
            _window.SetActive(false);
            SceneSingleton<EventManager>.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            int imageIndex = 0;
            foreach (Dialog dialog in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs)
            {
                // Images named hero_happy and hero_sad share the character hero and therefore one
                // slot, so the three UI lists need at least as many entries as there are distinct
                // characters.
                string character = dialog.Image.name.Split('_')[0];
                if (!_characterSlots.ContainsKey(character))
                {
                    _characterSlots.Add(character, imageIndex);
                    _dialogImages[_characterSlots[character]].gameObject.SetActive(false);
                    _dialogPapers[_characterSlots[character]].gameObject.SetActive(false);
                    imageIndex++;
                }
                dialog.StartListen();
            }
            //Hide unneeded character image backgrounds
            for (int i = imageIndex; i < _dialogImages.Count; i++)
            {
                _dialogImages[i].transform.parent.gameObject.SetActive(false);
            }
        }

        private void OnLevelConditionEvent(LevelConditionEvent levelConditionEvent)
        {
            foreach (Dialog dialog in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs)
            {
                if (levelConditionEvent.Target != dialog)
                {
                    continue;
                }
                // Only the first matching dialog is tried. ShowDialog ignores it if another dialog
                // is open or it was already shown, so such an event is dropped, not queued.
                ShowDialog(dialog);
                break;
            }
        }

        private void HideDialog()
        {
            // Ignores an overlay click that arrives while no dialog is open.
            if (_currentDialog == null)
            {
                return;
            }
            // Unhooked so further overlay clicks do nothing until the next dialog's tween hooks
            // this method again.
            SceneSingleton<BlackRect>.Instance.OnClick -= HideDialog;
            SceneSingleton<BlackRect>.Instance.Hide();
            _dialogsShown.Add(_currentDialog);
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = false;
            _window.SetActive(false);
            // Copied and cleared before dispatching, so a listener reacting to the Hide event can
            // already open another dialog.
            Dialog dialog = _currentDialog;
            _currentDialog = null;
            string character = dialog.Image.name.Split('_')[0];
            _dialogImages[_characterSlots[character]].gameObject.SetActive(false);
            _dialogPapers[_characterSlots[character]].gameObject.SetActive(false);
            // Starts at -1 so the first dialog in the config yields index 0 once the loop reaches
            // it.
            int dialogIndex = -1;
            foreach (var d in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs)
            {
                dialogIndex++;
                if (d == dialog)
                {
                    break;
                }
            }
            SceneSingleton<EventManager>.Instance.DispatchEvent(new DialogEvent(DialogEventType.Hide, dialogIndex));
        }

        private void ShowDialog(Dialog dialog)
        {
            // One dialog at a time: a request that arrives while another dialog is open is
            // discarded.
            if (_currentDialog != null)
            {
                return;
            }
            if (_dialogsShown.Contains(dialog))
            {
                return;
            }
            // The level stays paused from here until HideDialog.
            SceneSingleton<Belmera.Game.Level.Level>.Instance.Paused = true;
            _currentDialog = dialog;
            string character = dialog.Image.name.Split('_')[0];
            _dialogImages[_characterSlots[character]].sprite = dialog.Image;
            _dialogImages[_characterSlots[character]].gameObject.SetActive(true);
            _dialogPapers[_characterSlots[character]].gameObject.SetActive(true);
            _dialogTexts[_characterSlots[character]].text = SceneSingleton<LocalizationManager>.Instance.GetString(dialog.Text);
            _window.SetActive(true);
            SceneSingleton<BlackRect>.Instance.Show();
            int dialogIndex = -1;
            foreach (var d in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs)
            {
                dialogIndex++;
                if (d == dialog)
                {
                    break;
                }
            }
            DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
            // Scale starts at zero, overshoots to 1.2 over 0.1 s, then settles to 1 over 0.05 s.
            _window.transform.localScale = Vector3.zero;
            sequence.Append(_window.transform.DOScale(1.2f, 0.1f));
            sequence.Append(_window.transform.DOScale(1f, 0.05f));
            // Hooking the overlay click only after the tween keeps an early click from closing a
            // half-opened dialog; dialogIndex is captured for the Show event.
            sequence.AppendCallback(() =>
            {
                SceneSingleton<EventManager>.Instance.DispatchEvent(new DialogEvent(DialogEventType.Show, dialogIndex));
                SceneSingleton<BlackRect>.Instance.OnClick += HideDialog;
            });
            sequence.Play();
        }

        private void OnDestroy()
        {
            SceneSingleton<EventManager>.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
            // Dialogs started in Awake are stopped only if the level instance still exists.
            if (SceneSingleton<Belmera.Game.Level.Level>.Instance == null)
            {
                return;
            }
            foreach (var dialog in SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig.Dialogs)
            {
                dialog.StopListen();
            }
        }
    }
}
