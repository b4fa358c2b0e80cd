/*
 * A serializable level condition that adds a localization key for dialog text and an optional
 * sprite, both read-only.
 */
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.Health;
using UnityEngine;

namespace Zenritix.Level.Dialogs {
    [System.Serializable]
    public class Dialog : LevelCondition {        
        [SerializeField] [LocalizationKey] private string _text;
        [SerializeField] private Sprite _image;

        public string Text { get { return _text; } }
        public Sprite Image { get { return _image; } }
    }
}
