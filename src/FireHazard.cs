/*
 * A hazard that triggers when the ball's collider touches this object's collider, and then
 * finishes at once with no effect of its own.
 */
using UnityEngine;

public class FireHazard : DelayedHazard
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
