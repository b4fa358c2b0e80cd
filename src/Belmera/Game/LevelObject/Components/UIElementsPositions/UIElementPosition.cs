/*
 * Serializable entry that UIElementsPositionsComponent matches by prefab asset reference, giving
 * where and how large that prefab's UI element is drawn on the object.
 */
using System;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.UIElementsPositions
{
    /// <summary>
    /// A UI element's offset in the object's local frame, and its scale.
    /// </summary>
    [Serializable]
    public class UIElementPosition
    {
        [SerializeField]
        private GameObject _elementPrefab;

        [SerializeField]
        private Vector3 _elementPosition;

        /// <summary>
        /// Defaults to one, so a new entry draws the element at unchanged size.
        /// </summary>
        [SerializeField]
        private Vector3 _elementScale = Vector3.one;

        public GameObject ElementPrefab
        {
            get { return _elementPrefab; }
        }

        public Vector3 ElementPosition
        {
            get { return _elementPosition; }
        }

        public Vector3 ElementScale
        {
            get { return _elementScale; }
        }
    }
}
