/*
 * Moves a door between an open and a closed position: on a timer it alternates between the two,
 * and it opens quickly when the zucko object comes close. FixedUpdate reads the horizontal
 * distance from zucko to the door and which side the ball is on, then either starts a fast open or
 * counts down the switch timer. Each move runs in the moveSmooth coroutine, which eases the door
 * from wherever it stands and writes the final state only on arrival. The state, the running
 * coroutine and the timer are shared between the two, and any previous move is stopped before a
 * new one starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveDoor : MonoBehaviour
{

    [SerializeField]
    Transform door;

    [SerializeField]
    Transform openPosition;

    [SerializeField]
    Transform closedPosition;

    /// <summary>
    /// FASTOPENING is matched by neither block of FixedUpdate, so a fast open always runs to its
    /// end. Only CLOSED and OPEN count the timer down.
    /// </summary>
    State currentState = State.CLOSED;

    [SerializeField]
    float normalMoveTime = 2.2f;

    [SerializeField]
    float fastMoveTime = 0.4f;
    [SerializeField]
    float switchStateTime = 35;

    /// <summary>
    /// Seconds left before the next timed switch; every move that starts resets it to
    /// switchStateTime.
    /// </summary>
    float timeToSwitch;

    [SerializeField]
    float fastOpenDistance = 1f;

    [SerializeField]
    float minOpenDistance = .35f;

    ZuckoController zucko;
    TheBall ball;

    Coroutine moveCorutine;

    float zuckoDoorDistance;
    
    /// <summary>
    /// Maps progress 0..1 to 0..1, slow at both ends and fastest in the middle.
    /// </summary>
    AnimationCurve smoothAnimationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    void Start()
    {
        ball = FindObjectOfType<TheBall>();
        zucko = FindObjectOfType<ZuckoController>();
        currentState = State.CLOSED;
        timeToSwitch = switchStateTime;
    }

    private void FixedUpdate()
    {
        float distance = Mathf.Abs(zucko.transform.position.x - door.transform.position.x);
        zuckoDoorDistance = distance;
        // True when the ball and zucko are on opposite sides of this object's x. For example, with
        // this object at x 0, the ball at 2 and zucko at -1, the signs are -1 and +1, so the
        // result is true. Mathf.Sign gives 1 for 0, so an exact match counts as the positive side.
        bool ballTowards = Mathf.Sign(transform.position.x - ball.transform.position.x) != Mathf.Sign(transform.position.x - zucko.transform.position.x);

        if (currentState == State.CLOSED || currentState == State.CLOSING || currentState == State.OPENING)
        {
            // A fast open starts either within fastOpenDistance when the ball is across, or within
            // the smaller minOpenDistance whatever the ball does.
            if (ballTowards && distance < fastOpenDistance)
            {
                if (moveCorutine != null)
                {
                    StopCoroutine(moveCorutine);
                }
                timeToSwitch = switchStateTime;
                currentState = State.FASTOPENING;
                moveCorutine = StartCoroutine(moveSmooth(openPosition.position, State.OPEN, fastMoveTime));
            }
            else if (distance < minOpenDistance)
            {
                if (moveCorutine != null)
                {
                    StopCoroutine(moveCorutine);
                }
                timeToSwitch = switchStateTime;
                currentState = State.FASTOPENING;
                moveCorutine = StartCoroutine(moveSmooth(openPosition.position, State.OPEN, fastMoveTime));
            }
        }

        if (currentState == State.CLOSED || currentState == State.OPEN)
        {
            // With switchStateTime 35, the door rests about 35 s before it starts moving on its
            // own.
            timeToSwitch -= Time.fixedDeltaTime;

            if (timeToSwitch <= 0)
            {
                timeToSwitch = switchStateTime;

                if (currentState == State.CLOSED)
                {
                    if (moveCorutine != null)
                    {
                        StopCoroutine(moveCorutine);
                    }
                    timeToSwitch = switchStateTime;
                    currentState = State.OPENING;
                    moveCorutine = StartCoroutine(moveSmooth(openPosition.position, State.OPEN, normalMoveTime));
                }
                else
                {
                    if (moveCorutine != null)
                    {
                        StopCoroutine(moveCorutine);
                    }
                    timeToSwitch = switchStateTime;
                    currentState = State.CLOSING;
                    moveCorutine = StartCoroutine(moveSmooth(closedPosition.position, State.CLOSED, normalMoveTime));
                }
            }
        }
    }

    /// <summary>
    /// Progress is the elapsed Time.time divided by moveTime, checked once per frame. The start is
    /// the current position, so a move that interrupts another one continues from mid-way. A
    /// stopped coroutine never reaches the state assignment.
    /// </summary>
    IEnumerator moveSmooth(Vector3 newPosition, State newState, float moveTime)
    {
        float startTime = Time.time;
        Vector3 startPos = door.transform.position;

        while (true)
        {

            float timePerc = (Time.time - startTime) / moveTime;

            if (timePerc > 1) break; //finished

            float movePerc = smoothAnimationCurve.Evaluate(timePerc);

            door.transform.position = Vector3.Lerp(startPos, newPosition, movePerc);

            yield return null;
        }

        // The loop exits on the first frame past moveTime, so the door is snapped exactly to the
        // target.
        door.transform.position = newPosition;

        currentState = newState;
    }

    private enum State
    {
        CLOSING,
        OPENING,
        OPEN,
        CLOSED,
        FASTOPENING
    }
}
