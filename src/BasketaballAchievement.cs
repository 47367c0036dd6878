/*
 * Grants the basketball achievement when an object tagged as the ball leaves this trigger while
 * falling, as it would when dropping through a hoop.
 */
using UnityEngine;

public class BasketaballAchievement : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag.Equals(Tags.BALL))
        {
            if (collider.GetComponent<Rigidbody2D>().velocity.y < 0)
            {
                AchievementManager.instance.TryToTriggerAchievement(AchievementManager.AchievementID.BasketBall);
            }
        }
    }
}
