using UnityEngine;

/// <summary>
/// Sits on the ball: the hit sound on every shot, and a knock each time the moving ball collides,
/// louder the faster the ball goes.
/// </summary>
public class BallSoundController : MonoBehaviour
{
    [SerializeField] private AudioSource hitSource;
    [SerializeField] private AudioSource collisionSource;
    /// <summary>
    /// Ball speed, in units per second, at which a collision sounds at full volume.
    /// </summary>
    [SerializeField] private float loudSpeed = 5f;

    private Rigidbody2D ballBody;
    private bool collisionSoundEnabled;

    public void SetEnableCollisionSound(bool enable)
    {
        collisionSoundEnabled = enable;
    }

    public void SetBall(TheBall ball)
    {
        ballBody = ball.GetComponent<Rigidbody2D>();
    }

    public void PlayBallHit()
    {
        hitSource.Play();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collisionSoundEnabled && ballBody != null)
        {
            collisionSource.volume = Mathf.Clamp(ballBody.velocity.magnitude / loudSpeed, 0, 1);
            collisionSource.Play();
        }
    }
}
