using DG.Tweening;
using UnityEngine;

namespace Belmera.Game.LevelObject.Components.Tween
{
    /// <summary>
    /// Plays its ScriptableTween's sequence each time it is enabled.
    /// </summary>
    public class TweenComponent : MonoBehaviour
    {
        [SerializeField]
        private ScriptableTween _tween;

        private void OnEnable()
        {
            _tween.GetTweenSequenceFor(this).Play();
        }
    }
}
