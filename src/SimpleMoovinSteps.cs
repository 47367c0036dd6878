/*
 * Runs an escalator-like staircase. Start clones a step sprite into a row, and every physics step
 * slides the row along and, during a carry, lifts the ball and possibly zucko up the stairs.
 * ExecuteControl either carries the ball alone while the camera follows to the exit, or first
 * sends zucko to the entry; the ride then waits until zucko has arrived and the camera is in
 * place, and the ball is released with zucko at the end. The first child of each mask marks the
 * entry and exit points.
 */
using UnityEngine;


public class SimpleMoovinSteps : ControlObjectResume
{

    [SerializeField] SpriteRenderer stepPrefab;

    /// <summary>
    /// Counts of flat start steps, rising middle steps and flat end steps; their sum is the number
    /// of children under steps.
    /// </summary>
    [SerializeField] int startCount, middleCount, endCount;

    [SerializeField] int minOrderInLayer;

    [SerializeField] float stepWidth, stepVerticalMove;

    [SerializeField] float speed;

    [SerializeField] SpriteMask maskStart;
    [SerializeField] SpriteMask maskEnd;

    [SerializeField] Collider2D triggerCollider;
    [SerializeField] Collider2D zuckoShouldRideCollider;
    [SerializeField] float cameraZPozition;

    private Transform steps;
    private TheBall ball;
    private CameraController cameraController;

    /// <summary>
    /// Rise per unit of horizontal travel, so rising motion follows the stair slope.
    /// </summary>
    private float stepRatio;

    private bool carryingBall;
    /// <summary>
    /// While zuckoTravel holds, the ball reaching the exit does not finish the control, and
    /// lingering-ball detection is off.
    /// </summary>
    private bool zuckoTravel;
    private bool carryingZucko;
    private bool cameraReady;

    private void Start()
    {
        ball = FindObjectOfType<TheBall>();
        cameraController = FindObjectOfType<CameraController>();
        Vector3 stepPos = Vector3.zero;
        int topSortingOrder = (minOrderInLayer + startCount + middleCount + endCount);
        steps = new GameObject("Generated steps").transform;
        steps.SetParent(transform);
        steps.localPosition = Vector3.zero;
        // Steps are laid out left to right with falling sorting order, so each one draws over its
        // right neighbour. Height rises after step i when startCount-1 <= i <
        // startCount+middleCount: with counts 2, 3 and 2, the heights are 0, 0, 1, 2, 3, 4 and 4
        // times stepVerticalMove.
        for (int i = 0; i < (startCount + middleCount + endCount); i++)
        {
            SpriteRenderer step = Instantiate(stepPrefab);
            step.gameObject.SetActive(true);
            step.transform.SetParent(steps);
            step.transform.localPosition = stepPos;
            step.sortingOrder = topSortingOrder - i;
            stepPos += Vector3.right * stepWidth;
            if (i >= startCount - 1 && i < startCount + middleCount)
            {
                stepPos += Vector3.up * stepVerticalMove;
            }
        }
        maskStart.frontSortingOrder = topSortingOrder + 5;
        maskStart.backSortingOrder = minOrderInLayer;
        // The exit mask goes where a next step would sit, so its child marks the top of the
        // stairs.
        maskEnd.transform.localPosition = stepPos;
        maskEnd.frontSortingOrder = minOrderInLayer + 5;
        maskEnd.backSortingOrder = minOrderInLayer;
        stepPrefab.gameObject.SetActive(false);

        stepRatio = stepVerticalMove / stepWidth;

    }

    private void FixedUpdate()
    {
        MoveSteps(Time.fixedDeltaTime);
        if (carryingBall)
        {
            MoveObjectOnSteps(ball.transform, Time.fixedDeltaTime, ball.GetBallRadius());
            // Once past the exit the carry ends; if zucko is along, the ball waits there until
            // zucko arrives.
            if (ball.transform.position.x > maskEnd.transform.GetChild(0).position.x)
            {
                carryingBall = false;
                if (!zuckoTravel)
                {
                    ball.ContinueMotionFrom(ball.transform.position);
                    ControlFinished();
                }
            }
        }

        if (carryingZucko && cameraReady)
        {
            MoveObjectOnSteps(zucko.transform, Time.fixedDeltaTime, ball.GetBallRadius());
            if (zucko.getPosition().x > maskEnd.transform.GetChild(0).position.x )
            {
                zucko.transform.position += Vector3.right * (maskEnd.transform.GetChild(0).position.x - zucko.getPosition().x);
                carryingZucko = false;
                zuckoTravel = false;
                ball.ContinueMotionFrom(ball.transform.position);
                zucko.SeFinishTransportation();
                ControlFinished();
            }
        }
    }

    /// <summary>
    /// Moves right by speed*deltaTime, then sets the height from the stairs plus offset. Within one
    /// stepWidth of the exit, the height blends linearly from the last step to the exit point: with
    /// the exit at x=10, stepWidth 1 and the object at 9.5, perc is 0.5 and the height is halfway.
    /// </summary>
    void MoveObjectOnSteps(Transform objectToMove, float deltaTime, float offset = 0)
    {
        float speedTime = speed * deltaTime;
        float verticalSpeedTime = speedTime * stepRatio;
        objectToMove.position += Vector3.right * speedTime;

        if (objectToMove.position.x + stepWidth > maskEnd.transform.GetChild(0).position.x)
        {
            float perc = 1 - (maskEnd.transform.GetChild(0).position.x - objectToMove.position.x) / stepWidth;
            if (perc > 1) perc = 1;
            objectToMove.position -= Vector3.up * (objectToMove.position.y - (steps.GetChild(startCount + middleCount + endCount - 1).position.y) * (1 - perc) - maskEnd.transform.GetChild(0).position.y * perc - offset);
            return;
        }

        // Otherwise the first step whose x plus stepWidth lies beyond the object sets the height;
        // if none does, the height stays.
        for (int i = 0; i < (startCount + middleCount + endCount); i++)
        {

            if (steps.GetChild(i).position.x + stepWidth > objectToMove.position.x)
            {
                objectToMove.position -= Vector3.up * (objectToMove.position.y - steps.GetChild(i).position.y - offset);
                break;
            }


        }

    }

    /// <summary>
    /// When the first step would pass local x stepWidth, every step is also pulled back one
    /// stepWidth, so the row seems endless: with stepWidth 1, the first step at 0.98 and a move of
    /// 0.05, every step moves by -0.95.
    /// </summary>
    void MoveSteps(float deltaTime)
    {
        float speedTime = speed * deltaTime;
        float subtract = 0;
        Transform firstStep = steps.GetChild(0);

        if (firstStep.localPosition.x + speedTime > stepWidth)
        {
            subtract = stepWidth;
        }
        for (int i = 0; i < startCount + middleCount + endCount; i++)
        {
            Transform step = steps.GetChild(i);
            step.transform.position += Vector3.right * (speedTime - subtract);

            if (i >= startCount - 1 && i < startCount + middleCount)
            {
                step.transform.position += Vector3.up * ((speedTime - subtract) * stepRatio);
            }


        }
    }

    public override void ExecuteControl(TheBall ball)
    {
        carryingBall = true;
        ball.StopMoving();
        if (zuckoShouldRideCollider.OverlapPoint(zucko.getPosition()))
        {
            // The camera callback and OnZuckoAtStartStairs both call MoveCameraIfEverythingReady,
            // so whichever finishes second starts the ride.
            zucko.MoveToBall(maskStart.transform.GetChild(0).position + Vector3.up * ball.GetBallRadius(), () => OnZuckoAtStartStairs());
            cameraReady = false;
            cameraController.GoToCinematicView(maskStart.transform.GetChild(0).position, cameraZPozition, 2, () =>
            {
                cameraReady = true;
                MoveCameraIfEverythingReady();
            });
            zuckoTravel = true;
        }
        else
        {
            // Time is the ball's remaining distance over speed, so the camera arrives with the
            // ball: 6 units at speed 2 gives 3.
            cameraController.GoToCinematicView(maskEnd.transform.GetChild(0).position, cameraZPozition, (maskEnd.transform.GetChild(0).position.x - ball.transform.position.x) / speed);
        }
    }

    private void OnZuckoAtStartStairs()
    {
        zucko.SetStartTransportation();
        carryingZucko = true;
        MoveCameraIfEverythingReady();
    }

    void MoveCameraIfEverythingReady()
    {
        if (cameraReady && carryingZucko)
        {
            cameraController.GoToCinematicView(maskEnd.transform.GetChild(0).position, cameraZPozition, (maskEnd.transform.GetChild(0).position.x - maskStart.transform.GetChild(0).position.x) / speed);
        }
    }

    public override bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition)
    {
        return triggerCollider.OverlapPoint(ballPosition);
    }


    float timeInCollider = 0;
    float minTimeInCollider = 0f;
    /// <summary>
    /// A moving ball not yet carried is pulled onto the steps after a randomized minimum time if it
    /// is slower than 0.5 and touching a surface, or after 4 regardless.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (!carryingBall
            && !zuckoTravel
            && other.tag.Equals(Tags.BALL)
            && ball.isMoving)
        {
            timeInCollider += Time.deltaTime;

            if ((timeInCollider > minTimeInCollider
                    && ball.GetVelocityMagnitude() < 0.5f
                    && ball.IsTouchingAnySurface())
                    || timeInCollider > 4f
                    )
            {
                StartCaryingBall();
            }
        }
    }
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            timeInCollider = 0f;
            // Each visit restarts the count with a random minimum from 0.3 to 0.5.
            minTimeInCollider = 0.2f + Random.Range(0.1f, 0.3f);
        }

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            timeInCollider = 0f;
            minTimeInCollider = 0.2f + Random.Range(0.1f, 0.3f);
        }

    }
    /// <summary>
    /// Acts only when the ball's position lies inside the trigger; it then stops the ball and sets
    /// its height on the step under it, with the same lookup as MoveObjectOnSteps.
    /// </summary>
    void StartCaryingBall()
    {
        if (!carryingBall
            && triggerCollider.OverlapPoint(ball.transform.position))
        {
            ball.StopBallWhileMoving();
            for (int i = 0; i < (startCount + middleCount + endCount); i++)
            {
                if (steps.GetChild(i).position.x + stepWidth > ball.transform.position.x)
                {
                    ball.transform.position -= Vector3.up * (ball.transform.position.y - steps.GetChild(i).position.y - ball.GetBallRadius());
                    break;
                }
            }

        }
    }
}
