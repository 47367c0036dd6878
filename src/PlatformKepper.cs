/*
 * Holds the ball in waiting while it lies inside this object's box collider, then resumes its
 * motion and ends control once it leaves the trigger.
 */
using UnityEngine;

public class PlatformKepper : ControlObjectResume
{
    private Collider2D kepperCollider;
    private bool controllTaken;

    // Use this for initialization
    void Start ()
    {
        kepperCollider = GetComponent<BoxCollider2D>();
    }

    public override void ExecuteControl(TheBall ball)
    {
        ball.ActiveWaiting();
    }

    public override bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition)
    {
        // controllTaken records the result so that the exit handler acts only after control was
        // given.
        controllTaken = enabled && kepperCollider.OverlapPoint(ballPosition);
        return controllTaken;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL) && controllTaken)
        {
            other.GetComponent<TheBall>().ContinueMotion();
            ControlFinished();
            controllTaken = false;
        }
    }
}
