/*
 * Drives a horizontal pane of glass that breaks up or down and can also take control of the ball.
 * A ball crossing it faster than 5 vertically breaks it and is slowed, while a slower ball enables
 * the solid collider and bounces. The player breaks it by entering the top zone with either the
 * body position or the head position. As a control object it is triggered only while the ball
 * touches that solid collider. It then sends the player to the ball, breaks the glass downward,
 * and resumes the ball from a position clamped between the two limit markers.
 */
using Spine.Unity;
using UnityEngine;

public class HorizontalGlassController : ControlObjectResume
{

    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation]
    public string wholeAnimationName;

    [SpineAnimation]
    public string breakUpAnimationName;

    [SpineAnimation]
    public string breakDownAnimationName;

    [SerializeField]
    private Collider2D glassCollider;
    [SerializeField]
    private Collider2D topZuckoBreakZone;
    [SerializeField]
    private Transform leftLimitPosition;
    [SerializeField]
    private Transform rightLimitPosition;

    private Spine.AnimationState spineAnimationState;
    private TheBall ball;
    private ZuckoController player;
    private bool broken;
    private AudioSource audioSource;
    private bool zuckoComing;

    // Use this for initialization
    void Start()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
        spineAnimationState.SetAnimation(0, wholeAnimationName, true);
        ball = FindObjectOfType<TheBall>();
        player = FindObjectOfType<ZuckoController>();
        glassCollider.enabled = false;
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (broken)
        {
            return;
        }

        // zuckoComing is set by ExecuteControl, and while it is set only the head check below can
        // break the glass here.
        if (!zuckoComing && topZuckoBreakZone.OverlapPoint(player.getPosition()))
        {
            BreakGLass(true);
        } else if (topZuckoBreakZone.OverlapPoint(player.getHeadPosition()))
        {
            BreakGLass(false);
            if (zuckoComing)
            {
                // When the player was sent by ExecuteControl, a head hit ends the flight and hands
                // the ball back.
                player.StopInFlihgt();
                ContinueBallMotion();
            }
        }
    }

    public override void ResetState()
    {
        spineAnimationState.SetAnimation(0, wholeAnimationName, true);
        broken = false;
        glassCollider.enabled = false;
        zuckoComing = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (broken || !other.tag.Equals(Tags.BALL))
        {
            return;
        }

        Debug.Log(ball.GetVelocity());

        // Upward breaks pass 0.9 to SlowDownBallWithRandom and downward breaks pass 0.15; a y
        // speed of, say, -2 falls through to the bounce.
        if (ball.GetVelocity().y > 5f)
        {
            // GLASS BREAKING UP
            ball.SlowDownBallWithRandom(0.9f);
            BreakGLass(false);

        }
        else if (ball.GetVelocity().y < -5f)
        {
            // GLASS BREAKING DOWN
            ball.SlowDownBallWithRandom(0.15f);
            BreakGLass(true);
        }
        else
        {
            glassCollider.enabled = true;
            PlayWindowNoBreak();
        }
    }

    private void BreakGLass(bool down)
    {
        glassCollider.enabled = false;
        spineAnimationState.SetAnimation(0, down ? breakDownAnimationName : breakUpAnimationName, false);
        broken = true;
        PlayWindowBreak();
    }

    void PlayWindowBreak()
    {
        AudioClip randomWindowBreakClip = SoundManager.GetClip(SoundType.WindowShatter);
        audioSource.clip = randomWindowBreakClip;
        audioSource.loop = false;
        audioSource.Play();
    }

    void PlayWindowNoBreak()
    {
        AudioClip windowBounceClip = SoundManager.GetClip(SoundType.WindowHitBounce);
        audioSource.clip = windowBounceClip;
        audioSource.loop = false;
        audioSource.Play();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            glassCollider.enabled = false;
        }
    }

    public override bool IsControlObjectTriggered(Collider2D ballCollider, Vector2 ballPosition)
    {
        // glassCollider is only enabled while a slow ball is inside the trigger, so only a
        // bouncing ball triggers control.
        return ballCollider.IsTouching(glassCollider);
    }

    public override void ExecuteControl(TheBall ball)
    {
        zuckoComing = true;

        player.MoveZuckoTo(ball.transform.position, null, () =>
        {   
            BreakGLass(true);
            player.StartJetPackWithDrop();
            ContinueBallMotion();

        }, onlyWalk: false);
    }

    private void ContinueBallMotion()
    {
        Vector3 continuePosition = ball.transform.position;
        // The whole limit position replaces the ball's position, not just x, so a ball right of
        // the right marker resumes exactly at that marker.
        if (continuePosition.x > rightLimitPosition.position.x)
        {
            continuePosition = rightLimitPosition.position;
        }
        else if (continuePosition.x < leftLimitPosition.position.x)
        {
            continuePosition = leftLimitPosition.position;
        }
        ball.ContinueMotionFrom(continuePosition);
        ControlFinished();
    }
}
