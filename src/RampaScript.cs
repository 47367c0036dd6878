/*
 * Boosts the ball on entering this ramp's trigger: the TheBall found at Start gets Faster(2.3)
 * only when its x velocity exceeds 1, that is, only when it moves rightward fast enough.
 */
using UnityEngine;

public class RampaScript : MonoBehaviour
{
    private Collider2D ballEnterRamp;
    private TheBall ball;

    // Use this for initialization
    void Start()
    {
        ball = FindObjectOfType<TheBall>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.tag.Equals(Tags.BALL))
        {
            return;
        }
        Debug.Log(ball.GetVelocity());
        if (ball.GetVelocity().x > 1f) {
            ball.Faster(2.3f);
        }

    }
}
