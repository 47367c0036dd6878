/*
 * Shared base for seagull behaviours: it holds the Spine skeleton, the inspector-set names of its
 * idle, walk and flight clips, and an animation state field that subclasses fill in from the
 * skeleton.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public abstract class SeagullAnimController : ResetableGameObject {
    [Header("Animations")]
    public SkeletonAnimation skeletonAnimation;

    [SpineAnimation]
    public string idle1AnimationName;
    [SpineAnimation]
    public string idle2AnimationName;
    [SpineAnimation]
    public string idle3AnimationName;
    [SpineAnimation]
    public string walk1AnimationName;
    [SpineAnimation]
    public string walk2AnimationName;
    [SpineAnimation]
    public string startFlightAnimationName;
    [SpineAnimation]
    public string flightLoopAnimationName;

    protected Spine.AnimationState spineAnimationState;

    private void Start() {

    }

    void Update() {

    }
}
