using Belmera.Common.AnimationBehaviours;
using Belmera.Game.LevelObject.Components.AnimationComponent;
using Belmera.Utils.Tweening;

namespace Zenritix.Common {
    /// <summary>
    /// Adds nothing to AnimationForProcess.
    /// </summary>
    public class AnimationForProcessExtend : AnimationForProcess {

    }
}
