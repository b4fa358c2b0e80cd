using System.Collections.Generic;
using System.IO;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// The texts of one language, read at start from StreamingAssets/Localization/&lt;language&gt;.txt:
    /// one "key=text" per line; blank lines and lines starting with '#' are skipped.
    /// </summary>
    public class LocalizationManager : ApplicationSingleton<LocalizationManager>
    {
        [SerializeField]
        private string _language = "en";

        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        protected override void Init()
        {
            string path = Path.Combine(Application.streamingAssetsPath, "Localization", _language + ".txt");
            foreach (string line in File.ReadAllLines(path))
            {
                int separator = line.IndexOf('=');
                if (separator > 0 && line[0] != '#')
                {
                    _texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The text for the key, or the key itself when the table has none.
        /// </summary>
        public string GetString(string key)
        {
            string text;
            return key != null && _texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
