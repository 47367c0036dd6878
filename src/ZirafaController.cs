/*
 * Keeps a giraffe idling and has it drink water now and then. A timer sets a flag, and the drink
 * clip starts only at the end of an idle loop cycle, so it never cuts an idle cycle short. After
 * the drink, idle resumes with the same completion handler.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ZirafaController : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    [SpineAnimation]
    public string idleAnimationName;
    [SpineAnimation]
    public string drinkWaterAnimationName;

    private Spine.AnimationState spineAnimationState;
    private bool shouldDrinkWater;
    private float drinkWaterTimer;

    void Start()
    {
        spineAnimationState = skeletonAnimation.AnimationState;
        // The first drink comes after 15 to 20 s; later waits are 15 to 30 s.
        drinkWaterTimer = UnityEngine.Random.Range(15f, 20f);

        TrackEntry trackEntry = skeletonAnimation.AnimationState.SetAnimation(0, idleAnimationName, true);
        trackEntry.Complete += LoopCycleComplete;
    }

    private void Update() {
        drinkWaterTimer -= Time.deltaTime;
        if(drinkWaterTimer < 0) {
            shouldDrinkWater = true;
            // The timer keeps counting during the drink, so the flag can be set again while the
            // drink plays.
            drinkWaterTimer = UnityEngine.Random.Range(15f, 30f);
        }
    }

    private void DrinkWater() {
        spineAnimationState.SetAnimation(0, drinkWaterAnimationName, false);
        var trackEntry = spineAnimationState.AddAnimation(0, idleAnimationName, true, 0);
        // The handler has to be registered again on the new idle entry, since it was attached to
        // the entry that was replaced.
        trackEntry.Complete += LoopCycleComplete;
    }

    void LoopCycleComplete(Spine.TrackEntry trackEntry)
    {
        if(shouldDrinkWater) {
            DrinkWater();
            shouldDrinkWater = false;
        }
    }
}
