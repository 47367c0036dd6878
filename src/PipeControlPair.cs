/*
 * Moves the ball through a pipe. The ball is hidden and its trail turned off, then it is carried
 * in a straight line from where it entered to the exit point over transferTime seconds while pipe
 * sounds play. At the exit it resumes motion, with a set velocity if one is configured, becomes
 * visible, and control is reported finished.
 */
using System.Collections;
using UnityEngine;

public class PipeControlPair : ControlObjectResume
{
    [SerializeField]
    Transform exitPoint;

    /// <summary>
    /// The default is 2.4 seconds.
    /// </summary>
    [SerializeField]
    float transferTime = 1.2f * 2;

    [SerializeField]
    Collider2D triggerCollider;

    [SerializeField]
    Vector2 exitVeclocity;


    [SerializeField]
    private AudioSource audioSource;

    private TheBall ball;
    Coroutine soundCourtine;

    public override bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition)
    {
        if (triggerCollider.IsTouching(ballCollider))
        {
            return true;
        }
        return false;
    }

    public override void ExecuteControl(TheBall ball)
    {
        this.ball = ball;
        ball.HideBall();
        ball.EnableTrail(false);
        soundCourtine = StartCoroutine(playBallInPipe());
        StartCoroutine(translateBall());
    }

    IEnumerator playBallInPipe()
    {
        audioSource.clip = SoundManager.GetClip(SoundType.BallEntersPipe);
        audioSource.loop = false;
        audioSource.Play();
        // The rolling sound starts only after the entry clip has played through, and it then
        // loops.
        yield return new WaitForSeconds(audioSource.clip.length);
        audioSource.clip = SoundManager.GetClip(SoundType.BallRollsInPipe);
        audioSource.Play();
        audioSource.loop = true;
    }

    IEnumerator translateBall()
    {
        float startTime = Time.time;
        // Example: with a 2.4 second transfer, 1.2 seconds in puts the ball halfway between its
        // entry point and the exit.
        float t = (Time.time - startTime) / transferTime;
        Vector3 startPos = ball.transform.position;
        while (t < 1)
        {
            ball.transform.position = Vector3.Lerp(startPos, exitPoint.position, t);
            yield return null;
            t = (Time.time - startTime) / transferTime;
        }
        ball.EnableTrail(true);
        ball.ContinueMotionFrom(exitPoint.position);
        // A zero exitVeclocity means no velocity is set here.
        if (exitVeclocity != Vector2.zero)
        {
            ball.GetComponent<Rigidbody2D>().velocity = exitVeclocity;
        }
        ball.ShowBall();
        ControlFinished();

        audioSource.loop = false;
        audioSource.Stop();
        // Stopping the sound coroutine keeps it from starting the rolling loop after the ball has
        // already left, in case the entry clip is longer than the transfer.
        StopCoroutine(soundCourtine);
    }
}
