/*
 * A pooled ring that can slide sideways and animates out when hit. InitRingBehaviour waits 0.5 s,
 * eases the ring's x to the first waypoint, and then loops it between both waypoints. OnHit kills
 * that motion, shrinks the ring to zero and returns it to the pool, first sliding its x onto the
 * ball when ringCollisionState is 2 or more. OnDepooled restores full scale when the ring is
 * reused.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class Ring : PooledObject {

    [HideInInspector]
    public enum RingType
    {
        Small = 5,
        Medium = 3,
        Big = 1,

    };

    Sequence sequence;
    Sequence moveSequence;

    List<Vector3> path;
    float speedFactor;
    public RingType ringType;
    public byte ringCollisionState;

    void Start()
    {
        ringCollisionState = 0;
    }

    public void InitRingBehaviour(List<Vector3> waypoints, float speed = 10)
    {
        ringCollisionState = 0;
        path = waypoints;

        // The duration scales with distance. With speed 10 the divisor is 1, so a 5-unit gap takes
        // 5 s. With speed 2 it takes 25 s.
        speedFactor = (transform.position - path[0]).magnitude;
        speedFactor = speedFactor / (speed / 10);

        moveSequence = DOTween.Sequence();

        moveSequence.PrependInterval(0.5f);

        moveSequence.Append(transform.DOMoveX(path[0].x, speedFactor)).AppendCallback(() =>
        {
            speedFactor = (path[1] - path[0]).magnitude;
            speedFactor = speedFactor / (speed / 10);

            // Reassigning moveSequence lets OnHit kill the looping tween rather than the finished
            // first one.
            moveSequence = DOTween.Sequence();

            moveSequence.Append(transform.DOMoveX(path[1].x, speedFactor));
            moveSequence.Append(transform.DOMoveX(path[0].x, speedFactor));
            moveSequence.SetLoops(-1);

        });
    }

    public override void OnDepooled()
    {
        base.OnDepooled();
        transform.DOScale(new Vector3(1, 1, 1), 0.4f);
    }

    public void OnHit()
    {
        // RingSpawner sets a nonzero state just before a scoring hit. Clearing with state 0 skips
        // the hit effect.
        if (ringCollisionState > 0)
        {
            BallController.instance.ballList[0].ballHitOnRing.transform.position = BallController.instance.ballList[0].transform.position;
            BallController.instance.ballList[0].ballHitOnRing.SetActive(true);

        }

        // Passing false stops the ring where it is, without jumping to the tween's end.
        moveSequence.Kill(false);

        if (ringCollisionState < 2)
        {
            sequence = DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(0, 0, 0), 0.4f)).AppendCallback(() =>
            {
                pooler.ReturnToPool(gameObject);
            });

        }
        else
        {
            sequence = DOTween.Sequence();
            // State 2 moves only x onto the ball over 0.2 s before the same shrink-and-return.
            sequence.Append(transform.DOMove(new Vector3(BallController.instance.ballList[0].transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z), 0.2f));
            sequence.Append(transform.DOScale(new Vector3(0, 0, 0), 0.4f)).AppendCallback(() =>
            {
                pooler.ReturnToPool(gameObject);
            });
        }
    }
}
