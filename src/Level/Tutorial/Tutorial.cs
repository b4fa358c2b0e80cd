using System;
using Strategop.Game.Level;

namespace Zenritix.Level.Tutorial
{
    /// <summary>
    /// Level condition that, when met, shows a localized hint; its tags choose what the arrows
    /// point at.
    /// </summary>
    [Serializable]
    public class Tutorial : LevelCondition
    {
        [UnityEngine.SerializeField]
        [Strategop.Common.Localization.LocalizationKey]
        private string _text;

        [UnityEngine.SerializeField]
        private Strategop.Utils.Tags.TagCollection _tagCollection;

        public string Text
        {
            get
            {
                return _text;
            }
        }

        public Strategop.Utils.Tags.TagCollection TagCollection
        {
            get
            {
                return _tagCollection;
            }
        }
    }
}
