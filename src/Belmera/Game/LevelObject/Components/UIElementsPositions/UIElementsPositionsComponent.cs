using System.Collections.Generic;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.UIElementsPositions
{
    /// <summary>
    /// Where UI elements (by prefab) are drawn on this object.
    /// </summary>
    public class UIElementsPositionsComponent : MonoBehaviour
    {
        [SerializeField]
        private List<UIElementPosition> _positions = new List<UIElementPosition>();

        /// <summary>
        /// The entry for that prefab asset, or null.
        /// </summary>
        public UIElementPosition GetUIElementPositionFor(GameObject prefab)
        {
            return _positions.Find(position => position.ElementPrefab == prefab);
        }
    }
}
