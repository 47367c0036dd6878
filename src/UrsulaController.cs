/*
 * Runs a monster that tries to swallow the ball. When the ball is shot from its left within 8
 * units, a sped-up eating clip starts, and LateUpdate steps a small state machine by that clip's
 * AnimationTime. It enables and widens a trigger collider while the mouth opens, holds the mouth
 * open slowly, then closes it. If the hazard fires during that window, the ball is pulled to the
 * eat position and hidden. When the clip completes, the hazard is reported finished and the ball
 * is shown again.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class UrsulaController : InstantHazard {
    public enum UrsulaState
    {
        IDLE, START_EAT, OPENING, CLOSING, OPEN
    }

    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation]
    public string idleAnimationName;
    [SpineAnimation]
    public string eatingAnimationName;

    [SerializeField] private AnimationCurve offsetAnimationCurve;
    [SerializeField] private BoxCollider2D eatenTriggerCollider;
    [SerializeField] private Vector2 endOffset;
    [SerializeField] private Vector2 endSize;

    [SerializeField] private Transform eatPosition;

    private Spine.AnimationState spineAnimationState;
    /// <summary>
    /// Non-null only while an eating clip plays; LateUpdate does nothing otherwise.
    /// </summary>
    private Spine.TrackEntry eatTrackEntry;
    private UrsulaState state;

    private Vector2 initialSize;
    private Vector2 initialOffset;
    private TheBall ball;
    /// <summary>
    /// Set by ExecuteHazard and cleared in EatingFinished once the ball is shown again.
    /// </summary>
    private bool ballEaten;

    /// <summary>
    /// Clip time at the moment the ball was caught, where the ball's pull toward the mouth starts.
    /// </summary>
    private float eatStartTime;
    private Vector3 eatStartPosition;

    void Start () {
        spineAnimationState = skeletonAnimation.AnimationState;
        spineAnimationState.SetAnimation(0, idleAnimationName, true);
        ball = FindObjectOfType<TheBall>();
        ball.onShotCallback += BallShot;
        eatenTriggerCollider.enabled = false;

        state = UrsulaState.IDLE;

        // The collider's original shape, the starting point of each widening.
        initialSize = eatenTriggerCollider.size;
        initialOffset = eatenTriggerCollider.offset;
    }

    private void LateUpdate() {
        if(eatTrackEntry != null) {
            switch(state) {
                case UrsulaState.START_EAT:
                    // Clip time thresholds: 0.3 opens the mouth, 0.8 holds it open, 0.95 closes
                    // it.
                    if(eatTrackEntry.AnimationTime > 0.3f) {
                        //Start eating ball
                        state = UrsulaState.OPENING;
                        eatenTriggerCollider.enabled = true;
                        // Reset to the original shape because an earlier eat leaves the collider
                        // widened.
                        eatenTriggerCollider.offset = initialOffset;
                        eatenTriggerCollider.size = initialSize;
                    }
                    break;
                case UrsulaState.OPENING:
                    if (eatTrackEntry.AnimationTime > 0.8f) {
                        // Slowing to 0.2 keeps the mouth open longer so the ball can arrive.
                        eatTrackEntry.TimeScale = 0.2f;
                        state = UrsulaState.OPEN;
                    }
                    // Maps clip time 0.3 to 0.95 onto 0 to 1 on the curve; time 0.625, for
                    // example, gives 0.5, so offset and size sit wherever the curve puts half the
                    // change.
                    float xMovePerc = (eatTrackEntry.AnimationTime - 0.3f) / 0.65f;
                    eatenTriggerCollider.offset = initialOffset + offsetAnimationCurve.Evaluate(xMovePerc) * (endOffset - initialOffset);
                    eatenTriggerCollider.size = initialSize + offsetAnimationCurve.Evaluate(xMovePerc) * (endSize - initialSize);
                    break;
                case UrsulaState.OPEN:
                    // Closes once the open window runs out, or once the ball is already right of
                    // the monster and can no longer be caught.
                    if(eatTrackEntry.AnimationTime > 0.95f || ball.transform.position.x > transform.position.x) {
                        FastCloseMouth();
                    }

                    xMovePerc = (eatTrackEntry.AnimationTime - 0.3f) / 0.65f;
                    eatenTriggerCollider.offset = initialOffset + offsetAnimationCurve.Evaluate(xMovePerc) * (endOffset - initialOffset);
                    eatenTriggerCollider.size = initialSize + offsetAnimationCurve.Evaluate(xMovePerc) * (endSize - initialSize);
                    break;
                case UrsulaState.CLOSING:
                    if(ballEaten && eatTrackEntry.AnimationTime > 1f) {
                        ball.HideBall();
                        ball.StopMoving();
                    } else if(ballEaten) {
                        // Moves the ball in a straight line from where it was caught to the eat
                        // position as clip time goes from eatStartTime to 1. Caught at 0.6, a clip
                        // time of 0.8 puts the ball halfway.
                        ball.transform.position = eatStartPosition
                            + (eatPosition.position - eatStartPosition) * ((eatTrackEntry.AnimationTime - eatStartTime) / (1 - eatStartTime));
                    }

                    // After clip time 1.05 the rest of the clip plays at 2.5 so it ends sooner.
                    if(ballEaten && eatTrackEntry.AnimationTime > 1.05f) {
                        eatTrackEntry.TimeScale = 2.5f;
                    }

                    break;
            }
        }
    }

    private void BallShot() {
        if (ball.transform.position.x < transform.position.x) {
            // Only shots that start left of the monster and less than 8 units away begin an eat.
            if(transform.position.x - ball.transform.position.x < 8) {
                state = UrsulaState.START_EAT;
                eatTrackEntry = spineAnimationState.SetAnimation(0, eatingAnimationName, false);
                // Idle is queued so it resumes as soon as the eating clip ends.
                spineAnimationState.AddAnimation(0, idleAnimationName, true, 0);

                eatTrackEntry.Complete += EatingFinished;
                eatTrackEntry.TimeScale = 3;

                Debug.Log(transform.position.x - ball.transform.position.x);
            }
        }
    }

    private void EatingFinished(TrackEntry trackEntry)
    {
        // Cleared first so LateUpdate stops reacting to the finished clip.
        eatTrackEntry = null;
        if (ballEaten)
        {
            HazardFinished();
            ballEaten = false;
            ball.ShowBall();
        }
        state = UrsulaState.IDLE;
    }

    public override void ExecuteHazard() {
        ballEaten = true;

        ball.EnableTrail(false);

        // Records the clip time and ball position so the CLOSING step can interpolate from this
        // point.
        eatStartTime = eatTrackEntry.AnimationTime;
        eatStartPosition = ball.transform.position;

        FastCloseMouth();

    }

    private void FastCloseMouth() {
        SoundManager.PlayClip(SoundType.Monster2Slurp, false);
        // TimeScale 5 closes the mouth quickly, and disabling the collider stops any further
        // triggers.
        eatTrackEntry.TimeScale = 5;
        state = UrsulaState.CLOSING;
        eatenTriggerCollider.enabled = false;
    }


}
