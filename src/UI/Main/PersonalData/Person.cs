/*
 * Serializable inspector record for one personal data entry: a picture plus title and description
 * localization keys, exposed read-only.
 */
using Belmera.Common.Localization;
using UnityEngine;

namespace Zenritix.UI.Main.PersonalData
{
    [System.Serializable]
    public class Person
    {
        [SerializeField]
        private Sprite _sprite;

        [SerializeField, LocalizationKey]
        private string _titleLocalizationKey;

        [SerializeField, LocalizationKey]
        private string _descriptionLocalizationKey;

        public Sprite Sprite => _sprite;

        public string DescriptionLocalizationKey => _descriptionLocalizationKey;

        public string TitleLocalizationKey => _titleLocalizationKey;
    }
}
