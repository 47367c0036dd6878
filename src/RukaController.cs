/*
 * A giant hand that swings the player, the ball and the flag and hole to the other side. It
 * triggers when the ball rests on its floor and the player does not. ExecuteControl pans the
 * camera toward the ball and walks the player there. SwingHand then parents all three to the hand,
 * rotates it out, across and back to zero, restores their parents and reports control finished.
 */
using System.Collections;
using UnityEngine;

public class RukaController : ControlObjectFinished
{
    TheBall ball;
    CameraController cameraController;

    [SerializeField]
    Transform hand;

    [SerializeField]
    Transform flagAndHole;

    [SerializeField]
    Collider2D floorCollider;

    Transform originalParentBall, originalZuckoparent, originalHoleParent;
    Transform ballTransform;
    float animationTime = 1;
    float rotateAngle = 1.3f;

    public override void ExecuteControl()
    {
        StartCoroutine(cameraController.moveCameraSmooth(cameraController.GetBestCameraPositionNextBallPos(ball.transform.position), 3));
        zucko.MoveToBall(ballTransform.position, null, ()=> {
            StartCoroutine(SwingHand());
        });
    }


    IEnumerator SwingHand()
    {
        rotateAngle = 1.3f;
        // The original parents are saved before reparenting so they can be restored after the
        // swing.
        originalParentBall = ballTransform.parent;
        originalZuckoparent = zucko.transform.parent;
        originalHoleParent = flagAndHole.parent;
        zucko.transform.SetParent(hand.transform);
        ball.transform.SetParent(hand.transform);
        flagAndHole.SetParent(hand.transform);

        // When the ball lies right of the hole, the swing direction is flipped and the first angle
        // becomes -1.3.
        if (ballTransform.position.x > flagAndHole.position.x)
        {
            rotateAngle = -rotateAngle;
        }

        yield return StartCoroutine(RotateHand(0, rotateAngle, animationTime));
        // The swing goes from the first angle to 0.3 short of its opposite over twice the time;
        // for example 1.3 to -1.0, or -1.3 to 1.0, over 2 seconds.
        yield return StartCoroutine(RotateHand(rotateAngle, -(rotateAngle - 0.3f * Mathf.Sign(rotateAngle)), animationTime * 2));
        // The last leg returns from the end angle to 0 over animationTime.
        yield return StartCoroutine(RotateHand(-(rotateAngle - 0.3f * Mathf.Sign(rotateAngle)), 0, animationTime));

        zucko.transform.SetParent(originalZuckoparent);
        ball.transform.SetParent(originalParentBall);
        flagAndHole.SetParent(originalHoleParent);
        ControlFinished();
    }


    IEnumerator RotateHand(float startAngle, float angle, float animationTime)
    {
        float startRotation = startAngle;
        float lerpAngle = 0;
        float startTime = Time.time;
        float t = (Time.time - startTime) / animationTime;
        // The loop exits before t reaches 1, so each leg can stop just short of its target angle;
        // the next leg then snaps to its own exact start angle.
        while (t < 1)
        {
            lerpAngle = Mathf.Lerp(startRotation, angle, t);
            hand.transform.localEulerAngles = new Vector3(0, 0, lerpAngle);
            yield return null;
            t = (Time.time - startTime) / animationTime;
        }
        yield return null;
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
        // ExecuteControl uses the transform cached here, so this check must run before it.
        ballTransform = col.transform;
        bool ballInPosition = floorCollider.OverlapPoint(col.transform.position);
        bool zuckoInPosition = floorCollider.OverlapPoint(zucko.transform.position);
        return ballInPosition && !zuckoInPosition;
    }

    void Start()
    {
        ball = FindObjectOfType<TheBall>();
        cameraController = FindObjectOfType<CameraController>();
    }

    void Update()
    {
    }
}
