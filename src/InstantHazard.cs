/*
 * Base for hazards fired by the ball entering their 2D trigger. An owner registers callbacks
 * through SetCallbacks: contact with a ball-tagged collider passes the hazard to the trigger
 * callback, and a subclass reports completion through HazardFinished. A null callback is skipped.
 */
using UnityEngine;

public abstract class InstantHazard : MonoBehaviour
{

    protected System.Action<InstantHazard> triggerCallback;
    private System.Action hazardFinishedCallback;

    public abstract void ExecuteHazard();

    public void SetCallbacks(System.Action<InstantHazard> triggerCallback, System.Action hazardFinishedCallback)
    {
        this.triggerCallback = triggerCallback;
        this.hazardFinishedCallback = hazardFinishedCallback;
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals(Tags.BALL) && triggerCallback != null)
        {
            triggerCallback(this);
        }
    }

    protected void HazardFinished()
    {
        if (hazardFinishedCallback != null)
        {
            hazardFinishedCallback();
        }
    }

}
