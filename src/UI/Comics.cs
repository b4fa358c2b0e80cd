/*
 * Plays a sequence of comic frames. Show resets the index, activates the object and shows frame
 * zero. Each NextComicsFrame call advances one frame. After the last frame it deactivates the
 * object and runs the close callback. Each frame shows a sprite and, if it has a key, localized
 * text in one of three text fields chosen by its position. ComicsFrame holds the inspector data
 * for one frame.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI {
    public class Comics : MonoBehaviour {
        [SerializeField] private Image _comicsImage;
        [SerializeField] private Text _wideText;
        [SerializeField] private Text _leftText;
        [SerializeField] private Text _righText;

        private int _comicsFrameIndex;
        private Action _actionOnClose;
        private ComicsFrame[] _comicsFrames;

        /// <summary>
        /// Frame zero is read at once, so the array must not be empty. LevelBriefing calls this
        /// only when its array has frames.
        /// </summary>
        public void Show(ComicsFrame[] comicsFrames, Action actionOnClose) {
            _comicsFrameIndex = 0;
            _comicsFrames = comicsFrames;
            gameObject.SetActive(true);
            _actionOnClose = actionOnClose;
            ShowCurrentComicsFrame();
        }

        private void ShowCurrentComicsFrame() {
            ComicsFrame comicsFrame = _comicsFrames[_comicsFrameIndex];
            _comicsImage.sprite = comicsFrame.Sprite;

            // All three text fields are hidden first, so text from the previous frame cannot stay
            // visible.
            _wideText.gameObject.SetActive(false);
            _leftText.gameObject.SetActive(false);
            _righText.gameObject.SetActive(false);

            // Without a localization key the frame shows only its image.
            if(string.IsNullOrEmpty(comicsFrame.LocalizationKey)) {
                return;
            }

            Text text = _wideText;
            // Wide is also used for any value not listed, through the default case.
            switch (comicsFrame.TextPosition) {
                case TextPosition.Wide:
                    text = _wideText;
                    break;
                case TextPosition.Left:
                    text = _leftText;
                    break;
                case TextPosition.Right:
                    text = _righText;
                    break;
                default:
                    text = _wideText;
                    break;
            }
            text.gameObject.SetActive(true);
            text.text = SceneSingleton<LocalizationManager>.Instance.GetString(comicsFrame.LocalizationKey);
            // Turns the two-character sequence backslash-n in the localized string into a real
            // line break.
            text.text = text.text.Replace("\\n", "\n");
        }

        public void NextComicsFrame() {
            _comicsFrameIndex++;
            // Example: with 3 frames, two calls show frames 1 and 2. The third call makes the
            // index 3, which is at least 3, so the comic closes.
            if(_comicsFrameIndex >= _comicsFrames.Length) {
                gameObject.SetActive(false);
                // The callback runs after the object has been hidden.
                _actionOnClose.Invoke();
            } else {
                ShowCurrentComicsFrame();
            }
        }
    }

    [Serializable]
    public class ComicsFrame {
        [SerializeField] private Sprite _sprite;
        [SerializeField][LocalizationKey] private string _localizationKey;
        [SerializeField] private TextPosition _textPosition;

        public Sprite Sprite { get { return _sprite; } }
        public string LocalizationKey { get { return _localizationKey; } }
        public TextPosition TextPosition { get { return _textPosition; } }
    }
}
