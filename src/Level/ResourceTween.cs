/*
 * Builds a paused DOTween sequence that carries a level object to the nearest road waypoint while
 * growing it and making its children hop. The caller has to play the returned sequence.
 */
using DG.Tweening;
using Belmera.Game.Level;
using Belmera.Game.LevelObject.Components.Tween;
using Belmera.Game.Road;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level
{
    [CreateAssetMenu(menuName = "Zenritix/Tween/ResourceTween", fileName = "ResourceTween")]
    public class ResourceTween : ScriptableTween
    {
        [SerializeField]
        private Belmera.Utils.Tags.TagCollection _nearestWaypointTags;

        public override Sequence GetTweenSequenceFor(TweenComponent tweenComponent)
        {
            IWaypoint nearestWaypoint = SceneSingleton<Belmera.Game.Road.Road>.Instance.GetNearestWaypoint(tweenComponent.transform.position,
                _nearestWaypointTags.Count > 0 ? _nearestWaypointTags : null);

            var sequence = DOTween.Sequence();
            sequence.Pause();
            tweenComponent.transform.localScale = new Vector3(0.32f, 0.32f, 0.32f);
            sequence.Append(tweenComponent.transform.DOMove(nearestWaypoint.Position, 1.2f));
            // Duration() is read after the move is appended, so it is 1.2 and the scale grows from
            // 0.32 to 0.8 over the whole move. The start scale is set when the sequence is built,
            // not when it plays.
            sequence.Insert(0, tweenComponent.transform.DOScale(0.8f, sequence.Duration()));

            for (int i = 0; i < tweenComponent.transform.childCount; i++)
            {
                var child = tweenComponent.transform.GetChild(i);
                // Each child jumps 1 unit high for 1 s, then 0.2 high for 0.2 s, ending at its
                // local origin together with the 1.2 s move.
                sequence.Insert(0, child.DOLocalJump(Vector3.zero, 1, 1, 1.0f)
                    .Append(child.DOLocalJump(Vector3.zero, 0.2f, 1, 0.2f)));
            }

            return sequence;
        }
    }
}
