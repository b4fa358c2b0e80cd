/*
 * Declares an empty subclass of AnimationForProcess with no members of its own.
 */
using Belmera.Common.AnimationBehaviours;

namespace Zenritix.Common {
    public class AnimationForProcessExtend : AnimationForProcess {

    }
}
