/*
 * Starts two endless yoyo tweens that move cubeA and cubeB by the same relative offset, one with
 * DOTween's DOMove shortcut and one with the generic getter/setter DOTween.To.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Assertions;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init( false, true, LogBehaviour.ErrorsOnly );

        cubeA.DOMove( new Vector3( -2, 2, 0 ), 1 )
            .SetRelative()
            .SetLoops( -1, LoopType.Yoyo );

        DOTween.To(
                () => cubeB.position,
                x => cubeB.position = x,
                new Vector3( -2, 2, 0 ), 1
            )
            .SetRelative()
            .SetLoops( -1, LoopType.Yoyo );
    }
}
