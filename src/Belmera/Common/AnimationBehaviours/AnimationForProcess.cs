using UnityEngine;

namespace Belmera.Common.AnimationBehaviours
{
    /// <summary>
    /// Animator state behaviour played while a level object works a process; game code extends it.
    /// </summary>
    public class AnimationForProcess : StateMachineBehaviour
    {
    }
}
