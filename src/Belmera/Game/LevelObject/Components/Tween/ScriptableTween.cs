using DG.Tweening;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Tween
{
    /// <summary>
    /// A tween asset: builds the sequence a TweenComponent plays.
    /// </summary>
    public abstract class ScriptableTween : ScriptableObject
    {
        public abstract Sequence GetTweenSequenceFor(TweenComponent tweenComponent);
    }
}
