/*
 * A cow hazard that eats the ball when the ball's position falls inside its eating area. The
 * eating animation plays once with idle queued after it. At its named event the ball is hidden and
 * a chewing sound plays. A coroutine then shows the ball again one second later and reports the
 * hazard finished.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;

public class KravaHazard : DelayedHazard
{
	public SkeletonAnimation skeletonAnimation;
	[SpineAnimation(dataField: "skeletonAnimation")] public string idleAnimationName;
	[SpineAnimation(dataField: "skeletonAnimation")] public string eatBallAnimationName;

	[SerializeField]
	private BoxCollider2D eatBallArea;

    TheBall ball;
    Spine.AnimationState spineAnimationState;
    bool shouldEatBall = false;
    private AudioSource audioSource;

    void Start()
	{
		spineAnimationState = skeletonAnimation.AnimationState;
		spineAnimationState.SetAnimation(0, idleAnimationName, true);
		// The audio source is created here, so Start must have run before the eating sound can
		// play.
		audioSource = gameObject.AddComponent<AudioSource>();
    }

    public override bool IsHazardTriggered(Collider2D ballCollider, Vector2 ballPosition)
	{
        return eatBallArea.OverlapPoint(ballPosition);
	}

    public override void ExecuteHazard(ZuckoController player, TheBall ball)
    {
        EatBall(ball);
    }

    void EatBall(TheBall ball)
    {
        Spine.TrackEntry animationTrack = spineAnimationState.SetAnimation(0, eatBallAnimationName, false);
        spineAnimationState.AddAnimation(0, idleAnimationName, true, 0f);

        // The handler is attached to this one track entry, so it fires only for this play of the
        // eating animation and not for later ones.
        animationTrack.Event += (trackEntry, e) =>
        {
            if (e.stringValue.Equals("Njam"))
            {
                ball.HideBall();
                PlayEatBallSound();
                StartCoroutine(CowHazardFinished(ball));
            }
        };
    }

    IEnumerator CowHazardFinished(TheBall ball)
    {
        // The ball stays hidden for one second before it reappears and play resumes.
        yield return new WaitForSeconds(1);
        ball.ShowBall();
        HazardFinished();
    }

    private void PlayEatBallSound()
    {
        audioSource.clip = SoundManager.GetClip(SoundType.CowEatsBall);
        audioSource.loop = false;
        audioSource.Play();
    }
}
