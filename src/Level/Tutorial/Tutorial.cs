/*
 * A level condition carrying a localization key for a tutorial hint and the tags TutorialUI uses
 * to decide where the hint points: at a fixed UI element or at level objects carrying those tags.
 */
using System;
using Belmera.Game.Level;

namespace Zenritix.Level.Tutorial
{
    [Serializable]
    public class Tutorial : LevelCondition
    {
        [UnityEngine.SerializeField]
        [Belmera.Common.Localization.LocalizationKey]
        private string _text;

        [UnityEngine.SerializeField]
        private Belmera.Utils.Tags.TagCollection _tagCollection;

        public string Text
        {
            get
            {
                return _text;
            }
        }

        public Belmera.Utils.Tags.TagCollection TagCollection
        {
            get
            {
                return _tagCollection;
            }
        }
    }
}
