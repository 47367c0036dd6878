/*
 * Carries the ball and zucko on a platform once. The first touch of the trigger latches
 * platformTriggered. zucko then walks to the ball, and the two are parented to the platform while
 * it glides to secondPlatformPos, then returned to their old parents before ControlFinished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SinglePlatform : ControlObjectFinished
{

    [SerializeField]
    Collider2D triggerCollider;

    [SerializeField]
    Transform secondPlatformPos;

    TheBall ball;
    Transform originalParentZucko;
    Transform originalParentBall;

    bool platformTriggered = false;

    float movePlatformTime = 2.0f;

    protected void Start()
    {
        ball = FindObjectOfType<TheBall>();
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
        // Returns true only for the first touch, since nothing here clears the latch.
        bool isTouching = triggerCollider.IsTouching(col);
        if (isTouching && !platformTriggered)
        {
            platformTriggered = true;
            return true;
        }
        return false;
    }

    public override void ExecuteControl()
    {
        zucko.MoveToBall(ball.transform.position, () => StartCoroutine(_executeControl()));
    }


    private IEnumerator _executeControl()
    {
        originalParentBall= ball.transform.parent;
        originalParentZucko = zucko.transform.parent;
        // Parenting with world positions kept makes both ride along without jumping.
        ball.transform.SetParent(gameObject.transform, true);
        zucko.transform.SetParent(gameObject.transform, true);
        
        yield return StartCoroutine(movePlatform(gameObject, secondPlatformPos.position, movePlatformTime));

        ball.transform.SetParent(originalParentBall, true);
        zucko.transform.SetParent(originalParentZucko, true);

        ControlFinished();
    }

    IEnumerator movePlatform(GameObject platform, Vector3 position, float time)
    {
        Debug.Log("WTF");
        float startTime = Time.time;
        // t is the elapsed share of time: with time 2, one second in gives t=0.5, halfway. The
        // last frame stops short of 1, so the final line snaps exactly onto the target.
        float t = (Time.time - startTime) / time;

        Vector3 startPos = platform.transform.position;

        while (t<1)
        {
            platform.transform.position = Vector3.Lerp(startPos, position, t);
            yield return null;
            t = (Time.time - startTime) / time;
        }

        platform.transform.position = position;
    }

}
