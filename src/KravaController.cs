/*
 * Implements a cow that delays the ball's stop and either eats it or knocks it away with its tail.
 * ShouldDelayStop picks the action from where the ball lies, checking the eating area first, and
 * stores the choice for ExecuteDelay. Each action plays a one-shot Spine animation with idle
 * queued to loop after it, and does its work when the animation fires a named event.
 */
using Spine;
using Spine.Unity;
using System.Collections;
using UnityEngine;

public class KravaController : DelayedBallStopMovement
{

    public SkeletonAnimation skeletonAnimation;

    [SpineAnimation]
    public string idleAnimationName;

    [SpineAnimation]
    public string tailHitAnimationName;

    [SpineAnimation]
    public string eatBallAnimationName;

    [SerializeField]
    private BoxCollider2D eatBallArea;
    [SerializeField]
    private BoxCollider2D tailHitArea;
    [SerializeField]
    private Transform startBallHitPosition;

    private TheBall ball;
    private Spine.AnimationState spineAnimationState;
    private bool shouldEatBall;

    private AudioSource audioSource;

    void Start()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
        spineAnimationState.SetAnimation(0, idleAnimationName, true);
        ball = FindObjectOfType<TheBall>();
        audioSource = gameObject.AddComponent<AudioSource>();
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void EatBall(System.Action hazardExecuted)
    {
        TrackEntry eatEntry = spineAnimationState.SetAnimation(0, eatBallAnimationName, false);
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
        // The handler is attached to this track entry, so it responds only to events of this
        // eating animation.
        eatEntry.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            // Eating happens only when a completion callback is given; the ball stays hidden for
            // one second before it is shown and the callback runs.
            if (e.stringValue.Equals("Njam") && hazardExecuted != null)
            {
                ball.HideBall();
                PlayEatBall();
                StartCoroutine(CowHazardFinished(hazardExecuted));
            }
        };
    }

    IEnumerator CowHazardFinished(System.Action hazardExecuted)
    {
        yield return new WaitForSeconds(1f);
        ball.ShowBall();
        hazardExecuted();
    }

    void PlayEatBall()
    {
        AudioClip eatBallClip = SoundManager.GetClip(SoundType.CowEatsBall);
        audioSource.clip = eatBallClip;
        audioSource.loop = false;
        audioSource.Play();
    }

    void HitBallWithTail()
    {
        TrackEntry tailHitEntry = spineAnimationState.SetAnimation(0, tailHitAnimationName, false);
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);
        tailHitEntry.Event += delegate (TrackEntry trackEntry, Spine.Event e)
        {
            Debug.Log(e.stringValue);
            if (e.stringValue.Equals("Hit_Krava_Rep"))
            {
                ball.HitBallRandom(startBallHitPosition.position);
            }
        };
    }

    public override void ExecuteDelay(System.Action hazardExecuted)
    {
        if (shouldEatBall)
        {
            EatBall(hazardExecuted);
        }
        else
        {
            HitBallWithTail();
        }
    }

    public override bool ShouldDelayStop(Collider2D ballCollider)
    {
        // A ball inside both areas counts as eaten, because the eating area is tested first.
        if (eatBallArea.OverlapPoint(ball.transform.position))
        {
            shouldEatBall = true;
            return true;
        }
        else if (tailHitArea.OverlapPoint(ball.transform.position))
        {
            shouldEatBall = false;
            return true;
        }
        return false;
    }
}
