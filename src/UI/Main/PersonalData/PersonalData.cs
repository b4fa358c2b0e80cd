/*
 * Window that pages through a list of Person entries, showing the current one's picture and its
 * localized title and description.
 */
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main.PersonalData
{
    public class PersonalData : Window
    {
        [SerializeField]
        private Person[] _persons;

        [SerializeField]
        private Image _image;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private Text _header;

        /// <summary>
        /// Starts at 0 and is kept between closes, so reopening shows the last viewed entry.
        /// </summary>
        private int _personIndex;

        public override void Show()
        {
            base.Show();
            ShowCurrent();
        }
    
        public void Scroll(int direction)
        {
            // Past either end the index wraps to the other end. Example: with 4 persons, index 0
            // with direction -1 gives 3, and index 3 with +1 gives 0.
            _personIndex += direction;
            if (_personIndex < 0)
            {
                _personIndex = _persons.Length - 1;
            }
            else if (_personIndex > _persons.Length - 1)
            {
                _personIndex = 0;
            }
            
            ShowCurrent();
        }

        private void ShowCurrent()
        {
            _image.sprite = _persons[_personIndex].Sprite;
            _header.text = SceneSingleton<LocalizationManager>.Instance.GetString(_persons[_personIndex].TitleLocalizationKey);
            _text.text = SceneSingleton<LocalizationManager>.Instance.GetString(_persons[_personIndex].DescriptionLocalizationKey);
        }
    }
}
