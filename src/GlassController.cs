/*
 * Drives a breakable window with a Spine skeleton. The glass breaks when the player steps into the
 * break zone, or when the ball passes through fast enough sideways, and the break animation is
 * chosen by direction. A slow ball instead briefly turns on a solid collider so it bounces, and
 * that collider is turned off again when the ball leaves. Breaking plays a shatter sound, sets
 * broken so nothing else reacts, and raises glassBroken; ResetState restores the looping whole
 * animation.
 */
using Spine.Unity;
using System;
using UnityEngine;

public class GlassController : ResetableGameObject {

    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation]
    public string wholeAnimationName;

    [SpineAnimation]
    public string breakLeftToRightAnimationName;

    [SpineAnimation]
    public string breakRightToLeftAnimationName;

    [SerializeField]
    private Collider2D glassCollider;
    [SerializeField]
    private Collider2D breakZone;

    private Spine.AnimationState spineAnimationState;
    private TheBall ball;
    private ZuckoController player;
    private AudioSource audioSource;

    public bool broken { get; private set; }

    public Action glassBroken;

    // Use this for initialization
    void Start () {
        spineAnimationState = skeletonAnimation.AnimationState;
        ball = FindObjectOfType<TheBall>();
        glassCollider.enabled = false;
        audioSource = gameObject.AddComponent<AudioSource>();
        player = FindObjectOfType<ZuckoController>();
    }
	
	// Update is called once per frame
	void Update () {
        if (broken)
        {
            return;
        }

        if (breakZone.OverlapPoint(player.getPosition()))
        {
            // A player left of the glass centre breaks it left to right.
            BreakGlass(player.getPosition().x < transform.position.x);
        }
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (broken || !other.tag.Equals(Tags.BALL))
        {
            return;
        }

        Debug.Log(ball.GetVelocity());

        // Speeds strictly between -5 and 5 on x, for example 3, do not break the glass and fall
        // through to the bounce branch.
        if (ball.GetVelocity().x > 5f)
        {
            BreakGlass(true);
        } else if (ball.GetVelocity().x < -5f)
        {
            BreakGlass(false);
        } else
        {
            glassCollider.enabled = true;
            PlayWindowNoBreak();
        }
    }

    void BreakGlass(bool leftToRight)
    {
        spineAnimationState.SetAnimation(0, leftToRight ? breakLeftToRightAnimationName : breakRightToLeftAnimationName, false);
        glassCollider.enabled = false;
        broken = true;
        PlayWindowBreak();

        // Listeners are optional, and the event is raised after broken is already true.
        if (glassBroken != null)
        {
            glassBroken();
        }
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

    public override void ResetState()
    {
        spineAnimationState.SetAnimation(0, wholeAnimationName, true);
        broken = false;
        glassCollider.enabled = false;
    }
}
