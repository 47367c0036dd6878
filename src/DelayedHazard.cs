/*
 * Base for hazards that catch the ball. Subclasses test whether the ball has entered them and act
 * on the player and ball, then report back through HazardFinished and an optional stored callback.
 */
using System;
using UnityEngine;

public abstract class DelayedHazard : MonoBehaviour
{
    Action hazardFinishedCallback;

    public void SetCallbacks(Action hazardFinishedCallback)
    {
        this.hazardFinishedCallback = hazardFinishedCallback;
    }

    public abstract bool IsHazardTriggered(Collider2D ballCollider, Vector2 ballPosition);

    public abstract void ExecuteHazard(ZuckoController player, TheBall ball);

    protected void HazardFinished()
    {
        if (hazardFinishedCallback != null)
        {
            hazardFinishedCallback();
        }
    }
}
