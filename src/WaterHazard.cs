/*
 * A delayed hazard triggered while the ball's collider touches this object's collider; executing
 * it only reports HazardFinished at once.
 */
using UnityEngine;

public class WaterHazard : DelayedHazard
{
    Collider2D hazardCollider;

    void Start()
    {
        hazardCollider = GetComponent<Collider2D>();
    }

    public override bool IsHazardTriggered(Collider2D col, Vector2 ballPosition)
    {
        return col.IsTouching(hazardCollider);
    }

    public override void ExecuteHazard(ZuckoController player, TheBall ball)
    {
        HazardFinished();
    }

}
