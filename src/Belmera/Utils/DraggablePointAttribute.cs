using System;
using UnityEngine;

namespace Belmera.Utils
{
    /// <summary>
    /// Editor marker: the Vector3 field is shown as a handle that can be dragged in the scene view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DraggablePointAttribute : PropertyAttribute
    {
        public readonly bool Local;
        public readonly float HandleSize;

        public DraggablePointAttribute(bool local, float handleSize)
        {
            Local = local;
            HandleSize = handleSize;
        }
    }
}
