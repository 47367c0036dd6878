/*
 * An elevator that carries the player and the ball from a bottom stop to a top stop, then later
 * returns empty. ExecuteControl walks the player to the ball, and if the lift is not waiting at
 * the top it starts the ride up; while riding, the player, ball and camera keep their offsets to
 * the cabin. On arrival the player is handed moveLiftDown, which sends the lift back down once the
 * ball has left the floor. ResetState stops any ride and puts the cabin back at the bottom.
 */
using System.Collections;
using UnityEngine;

public class LiftController : ControlObjectFinished
{
    [SerializeField]
    float LiftMoveTime = 3f;
    [SerializeField]
    Transform firstPosition;
    [SerializeField]
    Transform secondPosition;
    [SerializeField]
    Transform cabine;
    [SerializeField]
    Collider2D floorCollider;

    bool shouldGoBack;
    CameraController camController;

    /// <summary>
    /// Mooving covers both directions; the lift can only be triggered while it is at BotPosition.
    /// </summary>
    enum State { BotPosition, TopPosition, Mooving };
    State currentState;
    private AudioSource audioSource;
    TheBall ball;

    protected void Start()
    {
        ball = FindObjectOfType<TheBall>();
        InitialState();
        camController = Camera.main.GetComponent<CameraController>();
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    private void InitialState()
    {
        cabine.position = firstPosition.position;
        currentState = State.BotPosition;
        shouldGoBack = false;
    }

    public override void ResetState()
    {
        // Coroutines are stopped first so that a ride in progress cannot overwrite the reset
        // position on its next frame.
        StopAllCoroutines();
        StopSoundLoop();
        InitialState();
    }

    IEnumerator MoveElevator(Vector3 position, float moveTime, bool isFull)
    {
        currentState = State.Mooving;

        float startTime = Time.time;
        Vector3 startPos = cabine.position;
        // The ball's offset from the cabin is also applied to the player, so both end up at the
        // ball's spot relative to the cabin.
        Vector3 offset = ball.transform.position - startPos;
        Vector3 initialCamPosition = camController.transform.position;

        PlaySoundLoop();
        while (Time.time - startTime < moveTime)
        {
            // Example: on a 3 second ride, 1.5 seconds in puts the cabin halfway between its start
            // and the target.
            cabine.position = Vector3.Lerp(startPos, position, (Time.time - startTime) / moveTime);
            if (isFull)
            {
                //player follows
                zucko.transform.position = cabine.position + offset;
                ball.transform.position = cabine.position + offset;
                // The camera is shifted by the cabin's displacement rather than placed on it, so
                // its framing is kept.
                camController.transform.position = initialCamPosition + cabine.position - startPos;
            }
            yield return null;
        }
        // The last frame of the loop can stop short of the target, so the ride ends on it.
        cabine.position = position;

        if (isFull)
        {
            zucko.transform.position = position + offset;
            ball.transform.position = position + offset;
            camController.transform.position = initialCamPosition + position - startPos;
            zucko.SeFinishTransportation();
            zucko.RefreshOrientation();
            ControlFinished();
            // Stored on the player so the player can ask the lift to descend; moveLiftDown clears
            // it again once the descent starts.
            zucko.finishedMovingExtra = moveLiftDown;

            currentState = State.TopPosition;
        }
        else
        {
            currentState = State.BotPosition;
        }

        StopSoundLoop();

        // shouldGoBack is true only after an upward ride, and the empty descent clears it.
        shouldGoBack = isFull;
    }

    public override bool IsControlObjectTriggered(Collider2D col)
    {
        bool ballInPosition = floorCollider.OverlapPoint(ball.transform.position);
        return currentState == State.BotPosition && ballInPosition;
    }

    public void moveLiftDown()
    {
        bool ballInPosition = floorCollider.OverlapPoint(ball.transform.position);
        // The lift leaves only while it waits at the top and after the ball is off its floor, so
        // it never drops away with the ball still on board.
        if (shouldGoBack && !ballInPosition)
        {
            StartCoroutine(MoveElevator(firstPosition.position, LiftMoveTime, false));
            shouldGoBack = false;
            zucko.finishedMovingExtra = null;
        }
    }

    public override void ExecuteControl()
    {
        // After an upward ride the lift does not move again here; the player just walks to the
        // ball and control ends.
        if (!shouldGoBack)
        {
            zucko.MoveToBall(ball.transform.position, () =>
            {
                zucko.SetStartTransportation();
                StartCoroutine(MoveElevator(secondPosition.position, LiftMoveTime, true));
            });
        }
        else
        {
            zucko.MoveToBall(ball.transform.position, ControlFinished);
        }
    }

    private void PlaySoundLoop()
    {
        audioSource.clip = SoundManager.GetClip(SoundType.ElevatorNoise);
        audioSource.loop = true;
        audioSource.Play();
    }

    private void StopSoundLoop()
    {
        audioSource.Stop();
    }
}
