/*
 * A cow whose tail swats the ball onward when the ball's position lies inside the tail area.
 * ExecuteControl speeds up the current animation fourfold and sets a flag. When that animation
 * completes, the hit animation plays at triple speed, and its named event launches the ball from a
 * fixed point and reports control finished.
 */
using System;
using Spine.Unity;
using UnityEngine;

public class CowTail : ControlObjectResume
{
	public SkeletonAnimation skeletonAnimation;
	[SpineAnimation(dataField: "skeletonAnimation")] public string idleAnimationName;
	[SpineAnimation(dataField: "skeletonAnimation")] public string tailHitAnimationName;

	[SerializeField]
	private BoxCollider2D tailHitArea;

    [SerializeField]
    private Transform startBallHitPosition;

    TheBall ball;
    Spine.AnimationState spineAnimationState;
    bool shouldHitBall = false;

    void Start()
    {
		spineAnimationState = skeletonAnimation.AnimationState;
		spineAnimationState.SetAnimation(0, idleAnimationName, true);
		// Complete fires at the end of each loop of the looping idle, so a requested hit waits for
		// the current loop to end.
		spineAnimationState.Complete += AnimationEndEvent;

        ball = FindObjectOfType<TheBall>();
    }

    void AnimationEndEvent(Spine.TrackEntry trackEntry)
	{
        if(shouldHitBall)
        {
            shouldHitBall = false;
            HitBallInternal();
        }
	}

    void HitBallInternal()
    {
        Spine.TrackEntry hitBallTrack = spineAnimationState.SetAnimation(0, tailHitAnimationName, false);
        // The wind-up runs fast, and the event handler drops back to normal speed at the moment of
        // the strike.
        hitBallTrack.timeScale = 3;
		// Idle is queued behind the hit so the cow returns to rest after the swing.
		spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);

		hitBallTrack.Event += (trackEntry, e) =>
		{
            Debug.Log(e.stringValue);
			if (e.stringValue.Equals("Hit_Krava_Rep"))
            {
                hitBallTrack.timeScale = 1;
                ball.HitBallRandom(startBallHitPosition.position);
                ControlFinished();
            }
		};
    }

    void HitBallWithTail(TheBall ball)
    {
        // Speeding up the idle that is playing shortens the wait until Complete fires and the hit
        // begins.
        spineAnimationState.GetCurrent(0).timeScale = 4;
        shouldHitBall = true;
    }

    public override void ExecuteControl(TheBall ball)
    {
        HitBallWithTail(ball);

		AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.CowsBack);
    }

    public override bool IsControlObjectTriggered(Collider2D col, Vector2 ballPosition)
    {
        return tailHitArea.OverlapPoint(ballPosition);
    }
}
