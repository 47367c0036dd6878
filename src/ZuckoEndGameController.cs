/*
 * Replaces the base movement at the end of the game with a walk driven from FixedUpdate towards a
 * goal that can be moved while walking. The first MoveZuckoToPosition starts the walk animation
 * and a start delay, UpdateGoalPosition retargets or starts the walk, and FinishedEndWalking stops
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using UnityEngine.SocialPlatforms;

public class ZuckoEndGameController : ZuckoController
{
    private Vector2 goalPosition;
    private bool targetEndSet;
    private float waitTime;

    /// <summary>
    /// Later calls only retarget and turn the character; the animation, MOVING state and start
    /// delay are set only on the first. goalPosition keeps x and y, and only x is tested.
    /// </summary>
    protected override void MoveZuckoToPosition(Vector3 position)
    {
        Debug.Log("Override MoveZuckoToPosition");
        if (!targetEndSet)
        {
            changeZuckoState(ZuckoStates.MOVING);
            animationController.StartWalking(delegate { soundController.PlayStartWalking(); });
            targetEndSet = true;
            waitTime = START_WALK_DELAY;
        }
        transform.localScale = transform.position.x < position.x ? forwardZuckoOrientation : backwardZuckoOrientation;
        goalPosition = position;
    }

    public void UpdateGoalPosition(Vector3 position)
    {
        if (targetEndSet)
        {
            transform.localScale = transform.position.x < position.x ? forwardZuckoOrientation : backwardZuckoOrientation;
            goalPosition = position;
        }
        else
            MoveZuckoToPosition(position);
    }

    /// <summary>
    /// After the delay, steps WALKING_SPEED × fixedDeltaTime along the facing direction; with a
    /// 0.02 step that is 0.022 units. It stops once past the goal's x, so it can end up to one step
    /// beyond it.
    /// </summary>
    void FixedUpdate()
    {
        if (targetEndSet)
        {
            if (waitTime > 0)
                waitTime -= Time.fixedDeltaTime;
            else
            {
                var movement = WALKING_SPEED * Time.fixedDeltaTime;
                if (transform.localScale.x > 0)
                {
                    transform.position += Vector3.right * movement;
                    if (transform.position.x >= goalPosition.x)
                    {
                        FinishedEndWalking();
                    }
                }
                else
                {
                    transform.position -= Vector3.right * movement;
                    if (transform.position.x <= goalPosition.x)
                    {
                        FinishedEndWalking();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Guarded by targetEndSet, so only the first call stops the walk and restores the facing.
    /// </summary>
    public void FinishedEndWalking()
    {
        if (targetEndSet)
        {
            animationController.StopWalking(ZuckoFinishedMoving);
            SetZuckosOrientation();
            soundController.PlayStopWalking();
            targetEndSet = false;
        }
    }
}
