using System;
using UnityEngine;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Editor marker: the string field holds a LocalizationManager key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : PropertyAttribute
    {
    }
}
