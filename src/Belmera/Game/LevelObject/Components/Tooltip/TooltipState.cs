using System;
using Belmera.Utils.Tags;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Tooltip
{
    /// <summary>
    /// The tooltip in one state: its tags choose the layout, its text is a localization key.
    /// </summary>
    [Serializable]
    public class TooltipState
    {
        [SerializeField]
        private string _stateName;

        [SerializeField]
        private TagCollection _tags = new TagCollection();

        [SerializeField]
        private string _tooltipText;

        public string StateName
        {
            get { return _stateName; }
        }

        public TagCollection Tags
        {
            get { return _tags; }
        }

        public string TooltipText
        {
            get { return _tooltipText; }
        }
    }
}
