/*
 * Plays a rabbit's looping down animation until the player first passes the trigger marker's x. It
 * then plays the look animation once and returns to the down loop.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class RabbitController : MonoBehaviour
{
    [Header("Graphics")]
    public SkeletonAnimation skeletonAnimation;

    [Space(20)]
    [Header("ANIMATION NAMES")]
    [SpineAnimation]
    public string downLoopAnimationName;
    [SpineAnimation]
    public string lookLoopAnimationName;

    [Space(50)]
    [Header("Positions")]

    [SerializeField]
    private Transform upTriggerPosition;

    private ZuckoController player;
    private Spine.AnimationState spineAnimationState;

    private bool goneUp;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<ZuckoController>();
        spineAnimationState = skeletonAnimation.AnimationState;
        spineAnimationState.SetAnimation(0, downLoopAnimationName, true);
    }

    // Update is called once per frame
    void Update()
    {
        if (!goneUp)
        {
            if (player.getPosition().x > upTriggerPosition.position.x)
            {
                // goneUp keeps this from repeating until ResetState clears it.
                goneUp = true;
                spineAnimationState.SetAnimation(0, lookLoopAnimationName, false);
                spineAnimationState.AddAnimation(0, downLoopAnimationName, true, 0f);
            }
        }
    }

    public void ResetState()
    {
        // Resetting restarts the down loop, even if the look animation is still playing.
        spineAnimationState.SetAnimation(0, downLoopAnimationName, true);
        goneUp = false;
    }
}
