using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// Duration() is read after two one-second steps, giving 2 s, so the X move spans the whole
    /// sequence. Four yoyo loops finish back at the start.
    /// </summary>
    void Start()
    {
        // Create a sequence. Let's call it "MySequence"
        // for demonstration purposes
        var mySequence = DOTween.Sequence();
        // Add a movement tween at the beginning
        mySequence.Append( target.DOMoveY( 2f, 1f ) );
        // ...which will be synchronous with a rotation tween
        mySequence.Join( target.DORotate( new Vector3( 0, 135, 0 ), 1f ) );
        // Then another tween after the first two
        mySequence.Append( target.DOScaleY( 0.2f, 1f ) );
        // Then add a separate tween that does something else
        mySequence.Insert( 0, target.DOMoveX( 4f, mySequence.Duration() ).SetRelative() );
        // Set the whole sequence to loop 4 times
        mySequence.SetLoops( 4, LoopType.Yoyo );
    }
}
