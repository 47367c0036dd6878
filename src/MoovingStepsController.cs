/*
 * An escalator built from looping step objects that carries the ball, and the player if standing
 * on it, from the bottom to the top. Start lays out a flat bottom run, a rising middle and a flat
 * top run, and gives each step a direction, a speed and a limit point. Update moves every step,
 * and when one passes its limit, resetStep either turns it toward the next segment or wraps it
 * back to the bottom, where riders are released and control is reported finished. Sprite masks at
 * both ends hide steps as they enter and leave.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoovingStepsController : ControlObjectResume
{
    [SerializeField]
    int startCount, endCount, middleCount;
    [SerializeField]
    SpriteMask maskStart;
    [SerializeField]
    SpriteMask maskEnd;

    [SerializeField]
    SingleStepController stepPrefab;

    [SerializeField]
    BoxCollider2D triggerCollider;

    [SerializeField]
    BoxCollider2D stepsCollider;

    [SerializeField]
    Vector2 stepOffset;

    [SerializeField]
    float speedFactor;

    Vector2 limitLeft, limitBot, limitTop, limitRight;
    const int extraSteps = 2;
    List<SingleStepController> steps;

    SingleStepController carryingBall;
    Transform originalParentBall;
    TheBall ball;
    bool hasZucko;
    int currentFirstStep;

    Transform originalZuckoparent;

    void Start()
    {
        enabled = false;

        CalcualteLimits();
        steps = new List<SingleStepController>();
        // Example: with startCount 3, middleCount 4 and endCount 3 there are 3 + 3 + 4 + 4 = 14
        // steps.
        int total = startCount + endCount + middleCount + extraSteps * 2;
        Vector3 position = Vector3.zero;
        for (int i = 0; i < total; i++)
        {
            SingleStepController step = Instantiate(stepPrefab);
            step.gameObject.SetActive(true);
            step.transform.SetParent(transform);
            step.transform.localPosition = position;
            // Steps before the first rising position move right toward limitBot, the next
            // middleCount steps rise toward limitTop, and the rest move right toward limitRight.
            if (i < extraSteps + startCount - 1)
            {
                step.SetStep(SingleStepController.Direction.RIGHT, speedFactor * stepOffset, limitBot);
                position += new Vector3(stepOffset.x, 0);
            }
            else if (i < extraSteps + startCount + middleCount - 1)
            {
                step.SetStep(SingleStepController.Direction.UP, speedFactor * stepOffset, limitTop);
                position += new Vector3(stepOffset.x, stepOffset.y);
            }
            else
            {
                step.SetStep(SingleStepController.Direction.RIGHT, speedFactor * stepOffset, limitRight);
                position += new Vector3(stepOffset.x, 0);
            }

            steps.Add(step);
            // Sorting order falls as the index grows, so the lower, earlier steps draw in front of
            // the later ones.
            step.SetOrderInlayer(total - i);
        }

        maskStart.transform.localPosition = limitLeft;
        // Both masks span sorting orders 0 to total + 1, which covers every step's order.
        maskStart.frontSortingOrder = total + 1;
        maskStart.backSortingOrder = 0;

        maskEnd.transform.localPosition = limitRight;
        maskEnd.frontSortingOrder = total + 1;
        maskEnd.backSortingOrder = 0;

        enabled = true;
    }

    void Update()
    {
        // Going from last to first means that when a step wraps, the successor it is placed
        // against has already moved this frame; the exception is the last step, whose successor is
        // step 0.
        for (int i = steps.Count - 1; i >= 0; i--)
        {
            SingleStepController current = steps[i];
            current.SetPosition(current.GetPositon() + current.speed * Time.deltaTime);
            if (current.checkOffLimit())
            {
                resetStep(current);
                // The successor is the next step in the list, wrapping to 0. The wrapped step is
                // snapped one spacing behind it, along its new direction, so gaps never build up
                // between steps.
                int index = (i + 1) % steps.Count;
                SingleStepController next = steps[index];
                // The switch reads the direction that resetStep has just set, not the one the step
                // moved with this frame.
                switch (current.currentDirection)
                {
                    case SingleStepController.Direction.UP:
                        current.SetPosition(next.GetPositon() - stepOffset);
                        break;
                    case SingleStepController.Direction.DOWN:
                        current.SetPosition(next.GetPositon() + stepOffset);
                        break;
                    case SingleStepController.Direction.RIGHT:
                        current.SetPosition(next.GetPositon() - new Vector2(stepOffset.x, 0));
                        break;
                    case SingleStepController.Direction.LEFT:
                        current.SetPosition(next.GetPositon() + new Vector2(stepOffset.x, 0));
                        break;
                }
            }
        }
    }

    private void resetStep(SingleStepController step)
    {
        switch (step.currentDirection)
        {
            case SingleStepController.Direction.UP:
                // A step that has finished rising turns to run along the top toward limitRight.
                step.SetStep(SingleStepController.Direction.RIGHT, speedFactor * stepOffset, limitRight);
                break;
            case SingleStepController.Direction.DOWN:
                break;
            case SingleStepController.Direction.RIGHT:
                // Reaching limitRight means the step leaves the top and wraps to the bottom;
                // reaching limitBot means it starts to rise.
                if (step.limitTrigger == limitRight)
                {
                    // The player is released only if riding this very step.
                    if (hasZucko && step.transform.Equals(zucko.transform.parent))
                    {
                        zucko.transform.SetParent(originalZuckoparent, true);
                        zucko.SeFinishTransportation();
                        // A ball still riding is let go with the player, so its own step's wrap does
                        // not restart it and report control a second time.
                        if (carryingBall != null)
                        {
                            ball.transform.SetParent(originalParentBall);
                            carryingBall = null;
                        }
                        ball.ContinueMotionFrom(ball.transform.position);
                        // The ball leaves the top with a small rightward velocity of 0.1.
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0.1f, 0);
                        hasZucko = false;
                        ControlFinished();
                    }
                    if (step == carryingBall)
                    {
                        ball.transform.SetParent(originalParentBall);
                        carryingBall = null;
                        // When the player rides along, control is finished when the player's step
                        // wraps, in the branch above.
                        if (!hasZucko)
                        {
                            ball.ContinueMotionFrom(ball.transform.position);
                            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0.1f, 0);
                            ControlFinished();
                        }

                    }
                    // The wrapped step becomes the first in the chain, and sorting orders are
                    // renumbered from it.
                    currentFirstStep = steps.IndexOf(step);
                    SetOrderInLayer();
                    step.SetStep(SingleStepController.Direction.RIGHT, speedFactor * stepOffset, limitBot);
                }
                else
                {
                    step.SetStep(SingleStepController.Direction.UP, speedFactor * stepOffset, limitTop);
                }
                break;
            case SingleStepController.Direction.LEFT:
                break;
        }
    }

    void SetOrderInLayer()
    {
        for (int i = 0; i < steps.Count; i++)
        {
            // Example: with 14 steps and currentFirstStep 5, step 5 gets order 14, step 6 gets 13,
            // and so on around to step 4, which gets 1.
            steps[(currentFirstStep + i) % steps.Count].SetOrderInlayer(steps.Count - i);
        }
    }

    private void CalcualteLimits()
    {
        limitLeft = Vector2.zero;
        // Example: with startCount 3, middleCount 4, endCount 3 and stepOffset (1, 0.5), limitBot
        // is (4, 0), limitTop is (8, 2) and limitRight is (12, 2).
        limitBot = limitLeft + (extraSteps + startCount - 1) * new Vector2(stepOffset.x, 0);
        limitTop = limitBot + stepOffset * middleCount;
        limitRight = limitTop + (extraSteps + endCount - 1) * new Vector2(stepOffset.x, 0);
    }

    public override bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition)
    {
        if (triggerCollider.OverlapPoint(ballPosition))
        {
            print("IsControlObjectTriggered " + true);
            return true;
        }
        print("IsControlObjectTriggered " + false);
        return false;
    }

    public override void ExecuteControl(TheBall ball)
    {
        bool isTouching = false;
        Collider2D ballCollider = ball.GetComponent<Collider2D>();
        // Only the first step found touching the ball carries it, and the ball is parented to that
        // step so it rides along.
        for (int i = 0; i < steps.Count; i++)
        {
            if (steps[i].collider.IsTouching(ballCollider))
            {
                isTouching = true;
                carryingBall = steps[i];
                this.ball = ball;
                originalParentBall = ball.transform.parent;
                originalZuckoparent = zucko.transform.parent;
                // If the player stands on the escalator, the player walks to this object's
                // position and is parented to a step on landing.
                if (stepsCollider.OverlapPoint(zucko.getPosition()))
                {
                    zucko.MoveToBall(transform.position, () =>
                    {
                        OnZuckoLand();
                    });
                    hasZucko = true;
                }
                this.ball.transform.SetParent(steps[i].transform);
                break;
            }
        }
        // When no step touches the ball, the escalator does nothing and hands control back at
        // once.
        if (!isTouching)
        {
            ControlFinished();
        }
    }

    public void OnZuckoLand()
    {
        zucko.SetStartTransportation();
        // The player rides whichever step is first in the chain at landing time, which is the step
        // that most recently wrapped to the bottom.
        zucko.transform.SetParent(steps[currentFirstStep].transform, true);
    }
}
