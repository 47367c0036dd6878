/*
 * Controls the ball's Rigidbody2D through three states. executeShot makes the body dynamic,
 * records the start point, applies the scaled aim vector and sets MOVING. Update waits until the
 * ball has stayed slow while touching something, then stops it, makes it kinematic and calls
 * onStopCallback. The reset and stop methods zero the velocity, return to STATIONARY and silence
 * collision sounds.
 */
using System;
using UnityEngine;

public class TheBall : MonoBehaviour {
    public enum State {
        MOVING,
        STATIONARY,
        ACTIVE_WAITING
    }

    /// <summary>
    /// Scales both the shot vector and the fixed push in HitBallRandom.
    /// </summary>
    public int FORCE_MULTIPLAYER;
    [SerializeField] private Rigidbody2D rb2d;
    [SerializeField] private BallSoundController soundController;
    [SerializeField] private ParticleSystem glow;

    private SpriteRenderer image;
    private Vector3 initialPosition;
    /// <summary>
    /// Set at each shot, so resetToLast returns the ball to where it was hit from.
    /// </summary>
    private Vector3 lastPosition;
    [SerializeField] private float angularVelocity;
    [SerializeField] private float velocity;

    private TrailRenderer trailRenderer;

    /// <summary>
    /// Seconds the ball must stay slow before it counts as asleep.
    /// </summary>
    private float stillToSleep = 0f;
    private State currentState;

    private SurfaceType currentSurface = SurfaceType.Normal;

    public System.Action onStopCallback { get; set; }
    public System.Action onShotCallback { get; set; }
    /// <summary>
    /// The setter is empty, so only state changes alter this value.
    /// </summary>
    public bool isMoving {
        get {
            return currentState == State.MOVING;
        }
        set { }
    }
    public bool isStationary
    {
        get
        {
            return currentState == State.STATIONARY;
        }
        set { }
    }
    public bool isLuckyShot { get; private set; }

    public bool isUnLuckyShot { get; private set; }

    /// <summary>
    /// Highest speed seen in any frame that did not stop the ball; nothing here resets it.
    /// </summary>
    public float maxMagnitudeTest = 0f;
    // Use this for initialization
    void Start() {
        currentState = State.STATIONARY;
        soundController.SetEnableCollisionSound(false);
        initialPosition = transform.position;
        trailRenderer = GetComponent<TrailRenderer>();
        image = GetComponent<SpriteRenderer>();
        soundController.SetBall(this);
    }

    void Update() {
        // Short-circuiting runs the sleep timer only while MOVING, and the contact check keeps a
        // ball that is slow in mid-air, as at the top of an arc, from being stopped.
        if (currentState == State.MOVING && isRigidbodySleeping() && rb2d.GetContacts(new ContactPoint2D[1]) > 0) {
            StopMoving();
            OnStop();
        } else {
            if (maxMagnitudeTest < rb2d.velocity.magnitude) maxMagnitudeTest = rb2d.velocity.magnitude;
        }
    }

    private bool isRigidbodySleeping() {
        // Any fast frame restarts a 0.25 second grace period; below 130 deg/s spin either way and
        // 0.25 units/s speed the timer counts down to zero.
        if (Mathf.Abs(rb2d.angularVelocity) > 130.0f || rb2d.velocity.magnitude > 0.25f) {
            stillToSleep = 0.25f;
        } else {
            stillToSleep -= Time.deltaTime;
        }
        return stillToSleep <= 0f;
    }

    /// <summary>
    /// Keeps the body's current velocity; only the position, state and sound change.
    /// </summary>
    internal void ContinueMotionFrom(Vector3 position) {
        transform.position = position;
        currentState = State.MOVING;
        soundController.SetEnableCollisionSound(true);
        rb2d.isKinematic = false;

    }
    /// <summary>
    /// The body is dynamic but not MOVING, so Update never stops the ball in this state and
    /// collisions stay silent.
    /// </summary>
    internal void ActiveWaiting() {
        currentState = State.ACTIVE_WAITING;
        soundController.SetEnableCollisionSound(false);
        rb2d.isKinematic = false;
    }
    internal void ContinueMotion() {
        currentState = State.MOVING;
        soundController.SetEnableCollisionSound(true);
    }

    internal void setSurface(SurfaceType surfaceType) {
        currentSurface = surfaceType;
    }

    internal SurfaceType GetSurface() {
        return currentSurface;
    }

    /// <summary>
    /// Leaves isKinematic and the trail as they were.
    /// </summary>
    internal void setPosition(Vector3 position) {
        transform.position = position;
        rb2d.velocity = Vector2.zero;
        rb2d.angularVelocity = 0;
        currentState = State.STATIONARY;
        soundController.SetEnableCollisionSound(false);
    }

    internal void HitBallRandom(Vector2 position) {
        trailRenderer.enabled = true;
        rb2d.isKinematic = false;
       
        transform.position = position;
        // The push always points along (1, 1): with FORCE_MULTIPLAYER 300 the force is (300, 300).
        rb2d.AddForce(FORCE_MULTIPLAYER * Vector2.one);
        currentState = State.MOVING;
        soundController.SetEnableCollisionSound(true);

    }

    private void OnStop() {
        if (onStopCallback != null)
            onStopCallback();
    }

    internal void resetToStart() {
        trailRenderer.enabled = false;
        rb2d.isKinematic = true;
        transform.position = initialPosition;
        rb2d.velocity = Vector2.zero;
        rb2d.angularVelocity = 0;
        currentState = State.STATIONARY;
        soundController.SetEnableCollisionSound(false);
    }

    internal void resetToLast() {
         trailRenderer.enabled = false;
        rb2d.isKinematic = true;
        transform.position = lastPosition;
        rb2d.velocity = Vector2.zero;
        rb2d.angularVelocity = 0;
        currentState = State.STATIONARY;
        soundController.SetEnableCollisionSound(false);
    }

    /// <summary>
    /// Unlike StopBallWhileMoving, this does not call onStopCallback.
    /// </summary>
    internal void StopMoving() {
        rb2d.velocity = Vector2.zero;
        rb2d.angularVelocity = 0;
        currentState = State.STATIONARY;
        soundController.SetEnableCollisionSound(false);
        trailRenderer.enabled = false;
        rb2d.isKinematic = true;
    }

    public void executeShot(Vector2 shootVector) {
        soundController.PlayBallHit();
        trailRenderer.enabled = true;

        rb2d.isKinematic = false;
        // The lucky flags and the surface are cleared for each shot, so they only describe the
        // shot in progress.
        isLuckyShot = isUnLuckyShot = false;
        lastPosition = transform.position;
        currentSurface = SurfaceType.Normal;
        rb2d.AddForce(FORCE_MULTIPLAYER * shootVector);
        currentState = State.MOVING;
        soundController.SetEnableCollisionSound(true);
        if (onShotCallback != null) onShotCallback();

    }

    public void SlowDownBallWithRandom(float ratio) {
        // Each axis gets its own factor between 0.9 and 1.1, so the direction shifts slightly: a
        // ratio of 0.5 on velocity (10, 4) gives x between 4.5 and 5.5 and y between 1.8 and 2.2.
        float vx = UnityEngine.Random.Range(0.9f, 1.1f) * ratio * rb2d.velocity.x;
        float vy = UnityEngine.Random.Range(0.9f, 1.1f) * ratio * rb2d.velocity.y;
        rb2d.velocity = new Vector2(vx, vy);
    }

    public void Faster(float ratio) {
        float vx = ratio * rb2d.velocity.x;
        float vy = ratio * rb2d.velocity.y;
        rb2d.velocity = new Vector2(vx, vy);
    }


    public void StopBallWhileMoving() {
        if (currentState == State.MOVING) {
            StopMoving();
            OnStop();
        }

    }

    public Vector2 GetVelocity() {
        return rb2d.velocity;
    }

    public void HideBall() {
        // Disabling this component stops Update, so a hidden ball is never stopped automatically.
        enabled = false;
        glow.gameObject.SetActive(false);
        image.enabled = false;
    }
    public void ShowBall() {
        enabled = true;
        glow.gameObject.SetActive(true);
        image.enabled = true;
    }

    public void EnableTrail(bool enable)
    {
        trailRenderer.enabled = enable;
    }

    public float GetVelocityMagnitude() {
        return rb2d.velocity.magnitude;
    }

    public Vector3 GetLastPosition() {
        return lastPosition;
    }
    public void SetLuckyShot() {
        isLuckyShot = true;
    }

    public void SetUnLuckyShot()
    {
        isUnLuckyShot = true;
    }

    public float GetBallRadius() {
        // Half the sprite height times the vertical scale: a scale of 0.5 and a height of 1 give
        // 0.25.
        return transform.localScale.y * image.size.y / 2.0f;
    }

    public bool IsTouchingAnySurface() {
        // The one-slot buffer makes the count 0 or 1, which is enough to tell whether any contact
        // exists.
        return rb2d.GetContacts(new ContactPoint2D[1]) > 0f;
    }
}
