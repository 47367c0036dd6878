/*
 * A switch that plays Spine animations: when the ball enters its trigger moving fast enough in the
 * switch's facing direction, it plays the turning animation and calls the subclass's
 * SwitchPressed. Subclasses use the Play helpers to show the result.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using System;

public abstract class BaseSwitchController : ResetableGameObject
{   
    public SkeletonAnimation skeletonAnimation;

    [SpineAnimation(dataField: "skeletonAnimation")]
    public new string offAnimationName;

    [SpineAnimation(dataField: "skeletonAnimation")]
    public new string onAnimationName;

    [SpineAnimation(dataField: "skeletonAnimation")]
    public new string turningAnimationName;

    public Spine.AnimationState spineAnimationState;

    protected abstract void SwitchPressed();
    
    // Use this for initialization
    protected virtual void Start ()
    {      
        // Assigned in Start, so the trigger handler and the Play helpers need Start to have run
        // first.
        spineAnimationState = skeletonAnimation.AnimationState;
        spineAnimationState.SetAnimation(0, offAnimationName, loop: false);
    }
	
	// Update is called once per frame
	protected virtual void Update ()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.BALL))
        {
            Debug.Log("Velocity of the ball " + other.attachedRigidbody.velocity);
            // The sign of localScale.x gives the facing. An unflipped switch needs velocity.x
            // above 3 and a mirrored one needs below -3, so a ball at -4 passing an unflipped
            // switch does nothing.
            if (transform.localScale.x > 0)
            {
                if (other.attachedRigidbody.velocity.x > 3)
                {
                    spineAnimationState.SetAnimation(0, turningAnimationName, loop: false);
                    SwitchPressed();
                }
            }
            else
            {
                if (other.attachedRigidbody.velocity.x < -3)
                {
                    spineAnimationState.SetAnimation(0, turningAnimationName, loop: false);
                    SwitchPressed();
                }
            }
        }
    }

    protected void PlayOnAnimation()
    {
        spineAnimationState.SetAnimation(0, onAnimationName, loop: false);
    }
    protected void PlayOffAnimation()
    {
        spineAnimationState.SetAnimation(0, offAnimationName, loop: false);
    }
    protected void PlaySwitchingAnimation()
    {
        // Unlike the on and off clips, this one loops until another animation replaces it.
        spineAnimationState.SetAnimation(0, turningAnimationName, loop: true);
    }
}
