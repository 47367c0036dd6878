using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// 
/// Class controlling the sand splash animation
/// 
/// </summary>
public class SandAnimController : MonoBehaviour {

    /// <summary>
    /// Animation's skeleton animation instance
    /// </summary>
    public SkeletonAnimation skeletonAnimation;

    /// <summary>
    /// The name of the animation resource
    /// </summary>
    [SpineAnimation("", "skeletonAnimation", true, false)]
    public string sandAnimationName;

    /// <summary>
    /// Spine library animation state, used to play animation 
    /// </summary>
    public Spine.AnimationState spineAnimationState;
    
    // Use this for initialization
    void Start () {
        spineAnimationState = skeletonAnimation.AnimationState;
        
        animationOrigin = skeletonAnimation.transform.parent;
        // Fixed non-uniform scale on the parent, which squashes the splash so it is wide and
        // short.
        animationOrigin.localScale = new Vector3(0.78f, 0.36f, 0.4f);

        // Each splash gets its own AudioSource, so its clip is separate from other sounds.
        audioSource = gameObject.AddComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private Transform animationOrigin;
    private AudioSource audioSource;
    /// <summary>
    /// Trigger the sand splash animation
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The splash goes where the ball is and restarts, playing once on track 0 and replacing
        // any splash still running.
        if (other.tag.Equals(Tags.BALL))
        {
            animationOrigin.position = other.transform.position;
            spineAnimationState.SetAnimation(0, sandAnimationName, false);
            audioSource.clip = SoundManager.GetClip(SoundType.SandSplash);
            audioSource.loop = false;
            audioSource.Play();
        }
    }
}
