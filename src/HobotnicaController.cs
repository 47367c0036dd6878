/*
 * Runs an octopus hazard that raises and lowers its sucker on a timer and eats the ball when the
 * ball enters its trigger while hunting. The timer first fires after 2 seconds and then every 5,
 * swapping Resting and Hunting, and each state change takes effect only when the 0.8 second head
 * movement ends. ExecuteHazard interrupts this cycle: the head drops to the eating position in 0.2
 * seconds, the ball is pulled into the mouth over 0.3 seconds and hidden, and the head returns to
 * rest before HazardFinished and the ball is shown again. moveSuckerCoroutine holds the single
 * head movement, and every new movement stops the previous one first.
 */
using System.Collections;
using UnityEngine;

public class HobotnicaController : InstantHazard {

    enum State {
        Resting,
        Hunting,
        Eating
    }

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private State currentState;
    [SerializeField] private Transform headControl;
    [SerializeField] private Transform headControl3;
    [SerializeField] private Transform mouthPosition;
    [SerializeField] private Transform restingPosition;
    [SerializeField] private Transform huntingPosition;
    [SerializeField] private Transform eatingPosition;
    private float timeToSwitch;
    private TheBall ball;
    private bool folowBall;
    private Coroutine moveSuckerCoroutine;

    // Use this for initialization
    void Start () {
        ball = FindObjectOfType<TheBall>();
        currentState = State.Resting;
        timeToSwitch = 2f;
    }
	
	// Update is called once per frame
	void Update () {
        timeToSwitch -= Time.deltaTime;

        if (timeToSwitch < 0)
        {
            switch (currentState)
            {
                // While eating, the timer still resets to 5 but does not move the head, so the
                // eating sequence is not interrupted.
                case State.Eating:
                    break;
                case State.Hunting:
                    // move head downwards
                    if (moveSuckerCoroutine != null)
                    {
                        StopCoroutine(moveSuckerCoroutine);
                        moveSuckerCoroutine = null;
                    }
                    moveSuckerCoroutine = StartCoroutine(MoveSucker(restingPosition.position, 0.8f, () =>
                    {
                        currentState = State.Resting;
                    }));
                    break;
                case State.Resting:
                    // move head upwards
                    if (moveSuckerCoroutine != null)
                    {
                        StopCoroutine(moveSuckerCoroutine);
                        moveSuckerCoroutine = null;
                    }
                    moveSuckerCoroutine = StartCoroutine(MoveSucker(huntingPosition.position, 0.8f, () =>
                    {
                        currentState = State.Hunting;
                    }));
                    break;
            }

            timeToSwitch = 5f;
        }

        if (folowBall)
        {
            // headControl tracks the ball every frame while eating, until the ball reaches the
            // mouth.
            headControl.position = ball.transform.position;
        }
    }

    public override void ExecuteHazard()
    {
        folowBall = true;
        // move sucker down towards ball
        if (moveSuckerCoroutine != null)
        {
            StopCoroutine(moveSuckerCoroutine);
            moveSuckerCoroutine = null;
        }
        currentState = State.Eating;
        moveSuckerCoroutine = StartCoroutine(MoveSucker(eatingPosition.position, 0.2f, () =>
        {
            // sucke the ball in
            PlayEatSound();
            StartCoroutine(SuckBall(0.3f));
        }));
    }

    public void PlayEatSound()
    {
        AudioClip eatBallClip = SoundManager.GetClip(SoundType.OctopusEatsBall);
        audioSource.loop = false;
        audioSource.clip = eatBallClip;
        audioSource.Play();
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        // Only a hunting octopus reacts; during the upward move the state is still Resting, so the
        // ball passes freely.
        if (currentState == State.Hunting)
        {
            if (col.tag == Tags.BALL)
            {
                if (triggerCallback != null)
                    triggerCallback(this);
            }
        }
    }

    private IEnumerator SuckBall(float suckinTime)
    {
        float startTime = Time.time;
        Vector3 startPos = ball.transform.position;
        while (Time.time - startTime < suckinTime)
        {
            // The fraction of suckinTime elapsed sets the blend, so 0.15 seconds into 0.3 puts the
            // ball halfway to the mouth.
            ball.transform.position = Vector3.Lerp(startPos, mouthPosition.position, (Time.time - startTime) / suckinTime);
            yield return null;
        }
        folowBall = false;
        ball.transform.position = mouthPosition.position;
        ball.StopMoving();
        ball.HideBall();
        // move head up

        if (moveSuckerCoroutine != null)
        {
            StopCoroutine(moveSuckerCoroutine);
            moveSuckerCoroutine = null;
        }
        moveSuckerCoroutine = StartCoroutine(MoveSucker(restingPosition.position, 0.8f, () =>
        {
            // Once the head is back at rest, the hazard is reported finished, the state returns to
            // Resting and the ball reappears, so the timer will raise the head again.
            HazardFinished();
            // wants to eat again
            currentState = State.Resting;
            ball.ShowBall();
        }));
        yield return null;
    }


    private IEnumerator MoveSucker(Vector3 newPosition, float moveTime, System.Action callback = null)
    {
        Debug.Log(newPosition + " <color=red>START CORUTINE MOVE SUCKER </color>" + headControl3.position);
        float startTime = Time.time;
        Vector3 startPos = headControl3.position;
        while (Time.time - startTime < moveTime)
        {
            // With moveTime 0.8, after 0.4 seconds the head is halfway from its start to
            // newPosition.
            headControl3.position = Vector3.Lerp(startPos, newPosition, (Time.time - startTime) / moveTime);
            yield return null;
        }
        // Snapping to the target covers the part of the move the loop did not reach, and the
        // callback then runs one frame later.
        headControl3.position = newPosition;
        yield return null;
        if (callback != null)
            callback();
    }
}
