/*
 * Plays a toxic splash when an object tagged Ball enters this trigger. The splash's parent object,
 * hidden at Start, is shown at the ball's x. The named Spine animation plays once and a clip plays
 * from an AudioSource added at Start.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class ToxicWaterController : MonoBehaviour {
    public SkeletonAnimation skeletonAnimation; 
    [SpineAnimation("", "skeletonAnimation")]
    public string waterSplahsAnimationName;
    public Spine.AnimationState spineAnimationState;

    Transform animationOrigin;

    AudioSource audioSource;
    // Use this for initialization
    void Start () {
        spineAnimationState = skeletonAnimation.AnimationState;
        animationOrigin = skeletonAnimation.transform.parent;
        // Nothing here hides the origin again, so after the first splash it stays active.
        animationOrigin.gameObject.SetActive(false);
        audioSource= gameObject.AddComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update () {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            animationOrigin.gameObject.SetActive(true);
            // Only x follows the ball, so the splash stays at the origin's own surface height.
            animationOrigin.position = new Vector2(other.transform.position.x, animationOrigin.position.y);
            spineAnimationState.SetAnimation(0, waterSplahsAnimationName, false);
            audioSource.clip = SoundManager.GetClip(SoundType.ToxicSplash);
            audioSource.loop = false;
            audioSource.Play();
        }
    }
}
