/*
 * Credits window. When the player has found more than nine of the listed gear resources, it
 * switches to the casket scene instead of opening. Otherwise it opens and splits the localized
 * credit strings into two columns.
 */
using System.Linq;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Credits : Window
    {
        [SerializeField]
        private string[] _localeKeys;
        
        [SerializeField]
        private Resource[] _gearResources;

        [SerializeField]
        private Text _text1;

        [SerializeField]
        private Text _text2;

        [SerializeField]
        private SceneField _casket;

        public override void Show()
        {
            // A gear counts as found when the active profile's persistent count for its resource
            // name is above zero.
            int foundCount = _gearResources.Count(gearResource => SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>().GetPersistentResourceCount(gearResource.name) > 0);
            if (foundCount > 9)
            {
                SceneSingleton<SceneSwitcher>.Instance.SwitchScene(_casket);
            }
            else
            {
                base.Show();
                
                string text1 = string.Empty;
                string text2 = string.Empty;

                for (int i = 0; i < _localeKeys.Length; i++)
                {
                    string localeKey = _localeKeys[i];
                    // Integer division puts the first half in the first column. Example: with 5
                    // keys, indices 0 and 1 go to _text1 and 2 to 4 go to _text2.
                    if (i < _localeKeys.Length / 2)
                    {
                        text1 = text1 + SceneSingleton<LocalizationManager>.Instance.GetString(localeKey) + "\n\n";
                    }
                    else
                    {
                        text2 = text2 + SceneSingleton<LocalizationManager>.Instance.GetString(localeKey) + "\n\n";
                    }
                }

                _text1.text = text1;
                // Literal backslash-n sequences in localized strings become real line breaks.
                _text1.text = _text1.text.Replace("\\n", "\n");

                _text2.text = text2;
                _text2.text = _text2.text.Replace("\\n", "\n");
            }
        }
    }
}
