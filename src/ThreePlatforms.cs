/*
 * Lowers a first platform carrying the ball and zucko while a second platform rises, once per
 * reset. The first touch of the trigger latches platformTriggered. ExecuteControl sends zucko to
 * the ball and pans the camera ahead, and the coroutine parents both to the first platform, moves
 * the two platforms in parallel, restores the parents and calls ControlFinished. ResetState
 * restores the latch and the starting positions from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThreePlatforms : ControlObjectFinished
{
    [SerializeField]
    GameObject FirstPlatform;
    [SerializeField]
    GameObject SecondPlatform;
    [SerializeField]
    Transform FirstPlatformBotPos;
    [SerializeField]
    Transform SecondPlatformTopPos;

    [SerializeField]
    GameObject ThirdPlatform;

    [SerializeField]
    Collider2D triggerCollider;


    bool platformTriggered = false;
    TheBall ball;
    Transform originalParentZucko;
    Transform originalParentBall;
    CameraController cameraController;
    Vector3 initialPositionFirst;
    Vector3 initialPositionSecond;

    float movePlatformTime = 2.0f;

    protected void Start()
    {
        ball = FindObjectOfType<TheBall>();
        cameraController = FindObjectOfType<CameraController>();
        initialPositionFirst = FirstPlatform.transform.position;
        initialPositionSecond = SecondPlatform.transform.position;
    }

    public override void ResetState()
    {
        platformTriggered = false;
        FirstPlatform.transform.position = initialPositionFirst;
        SecondPlatform.transform.position = initialPositionSecond;
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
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
        zucko.MoveToBall(ball.transform.position, null, () => StartCoroutine(_executeControl()), false);
        cameraController.SetStateCancelable();
        // The camera target uses the ball lowered by the first platform's drop: a platform at y=4
        // with its bottom marker at y=1 lowers it by 3.
        StartCoroutine(cameraController.moveCameraSmooth(
                cameraController.GetBestCameraPositionNextBallPos(ball.transform.position - Vector3.up * (FirstPlatform.transform.position - FirstPlatformBotPos.transform.position).y),
                5, null, 0.2f));
    }


    private IEnumerator _executeControl()
    {
        originalParentBall = ball.transform.parent;
        originalParentZucko = zucko.transform.parent;
        ball.transform.SetParent(FirstPlatform.transform, true);
        zucko.transform.SetParent(FirstPlatform.transform, true);

        // Both moves start together with the same duration, so waiting on the second covers the
        // first.
        StartCoroutine(movePlatform(FirstPlatform, FirstPlatformBotPos.position, movePlatformTime));
        yield return StartCoroutine(movePlatform(SecondPlatform, SecondPlatformTopPos.position, movePlatformTime));

        ball.transform.SetParent(originalParentBall, true);
        zucko.transform.SetParent(originalParentZucko, true);

        ControlFinished();


    }

    IEnumerator movePlatform(GameObject platform, Vector3 position, float time)
    {
        Debug.Log("WTF");
        float startTime = Time.time;
        float t = (Time.time - startTime) / time;

        Vector3 startPos = platform.transform.position;

        while (t < 1)
        {
            platform.transform.position = Vector3.Lerp(startPos, position, t);
            yield return null;
            t = (Time.time - startTime) / time;
        }

        platform.transform.position = position;
    }
}
