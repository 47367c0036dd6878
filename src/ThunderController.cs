/*
 * Plays a short thunder clip with an electricity sound as an instant hazard.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ThunderController : InstantHazard {
    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation]
    public string shortThunderAnimationName;
    [SpineAnimation]
    public string longThunderAnimationName;

    private Spine.AnimationState spineAnimationState;
    private AudioSource audioSource;

    void Start () {
        spineAnimationState = skeletonAnimation.AnimationState;
        // The audio source is created at runtime rather than expected on the object.
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public override void ExecuteHazard()
    {
        spineAnimationState.SetAnimation(0, shortThunderAnimationName, false);
        audioSource.clip = SoundManager.GetClip(SoundType.HazardElectricty);
        audioSource.loop = false;
        audioSource.Play();

        // Reported finished right away, without waiting for the animation or the sound to end.
        HazardFinished();
    }

    
}
