/*
 * Switch that operates a carrying mechanism and shows the state the mechanism reports on its own
 * animation.
 */
using UnityEngine;

public class SwitchController : BaseSwitchController
{
    [SerializeField] private CarryingMechanismController carryingMechanism;

    protected override void Start() {
        base.Start();

        PlayOnAnimation();
    }

    protected override void SwitchPressed()
    {
        // The mechanism's result picks the animation: -1 shows the on pose and tries the barrels
        // achievement, 0 shows the off pose and 1 shows the switching pose.
        switch(carryingMechanism.switchPressed()) {
            case -1:
                PlayOnAnimation();
                AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.ButtonHitBarrels);
                break;
            case 0:
                PlayOffAnimation();
                break;
            case 1:
                PlaySwitchingAnimation();
                break;
        }
    }

    public override void ResetState()
    {
        // Puts the mechanism back at its start position and shows the on pose, as Start does.
        carryingMechanism.SetInitialPosition();

        PlayOnAnimation();
    }
}
