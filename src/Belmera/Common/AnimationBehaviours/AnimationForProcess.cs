using UnityEngine;

namespace Belmera.Common.AnimationBehaviours
{
    /// <summary>
    /// Base of the game's process animation behaviours; it adds nothing to MonoBehaviour.
    /// </summary>
    public class AnimationForProcess : MonoBehaviour
    {
    }
}
