/*
 * Fills one achievement tile each time it is enabled. The title key is also the id checked on the
 * active profile, and the result picks the background sprite and the colour of both texts. Title
 * and description text come from localization.
 */
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Achievement : MonoBehaviour
    {
        [SerializeField]
        private Image _background;

        [SerializeField]
        private Text _title;

        [SerializeField]
        private Text _description;

        [SerializeField]
        private Sprite _completeSprite;

        [SerializeField]
        private Sprite _incompleteSprite;

        [SerializeField]
        private Color _completeColor;

        [SerializeField]
        private Color _incompleteColor;

        [SerializeField, LocalizationKey]
        private string _titleKey;

        [SerializeField, LocalizationKey]
        private string _descriptionKey;

        private void OnEnable()
        {
            // Because the title key doubles as the achievement id, changing it changes which
            // achievement is looked up.
            bool complete = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().IsAchievementComplete(_titleKey);

            _background.sprite = complete ? _completeSprite : _incompleteSprite;
            _title.text = SceneSingleton<LocalizationManager>.Instance.GetString(_titleKey);
            _description.text = SceneSingleton<LocalizationManager>.Instance.GetString(_descriptionKey);
            _title.color = complete ? _completeColor : _incompleteColor;
            _description.color = complete ? _completeColor : _incompleteColor;
        }
    }
}
