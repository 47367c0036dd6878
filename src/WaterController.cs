/*
 * Shows a water splash where an object tagged Ball enters this trigger. The splash parent, hidden
 * at Start, is activated at the ball's x with its own y kept. The named Spine animation then plays
 * once on track 0, and a double splash clip plays without looping.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class WaterController : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation("", "skeletonAnimation")]
    public string waterSplahsAnimationName;
    public Spine.AnimationState spineAnimationState;

    Transform animationOrigin;

    AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
        animationOrigin = skeletonAnimation.transform.parent;
        animationOrigin.gameObject.SetActive(false);
        audioSource = gameObject.AddComponent<AudioSource>();
    }

     private void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            animationOrigin.gameObject.SetActive(true);
            animationOrigin.position = new Vector2(other.transform.position.x, animationOrigin.position.y);
            // With loop set to false, each new entry restarts the splash on track 0, replacing one
            // still playing.
            spineAnimationState.SetAnimation(0, waterSplahsAnimationName, false);
            audioSource.clip = SoundManager.GetClip(SoundType.WaterSplashDouble);
            audioSource.loop = false;
            audioSource.Play();
        }
    }
}
