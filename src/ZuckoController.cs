/*
 * Drives a player character that hits a ball and then travels to where it lands, using a small
 * state machine held in zuckoState. A touch-down puts it in SHOT_WAITING_CAMERA, and
 * StartShotProcessInput begins aiming. Each drag updates the power indicator and sound, and
 * touch-up picks a swing animation that is handed a callback to the ball's shot. Move requests
 * either start at once, by walking, by a flight path or by a straight flight, or are queued while
 * busy and replayed when the shot animation returns to idle. Movement coroutines report back
 * through ZuckoFinishedMoving, which calls the caller's callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ZuckoController : MonoBehaviour, PlayerPositionInterface
{
    /// <summary>
    /// IDLE, IDLE_IN_FLIGTH and IN_EXTRAANIMATION are the states in which MoveZuckoTo moves at
    /// once; in every other state it only queues the target.
    /// </summary>
    public enum ZuckoStates
    { IDLE, IDLE_IN_FLIGTH, MOVING, SHOT_IN_PROGRESS, IN_TRANSPORT, IN_EXTRAANIMATION, SHOT_WAITING_CAMERA };

    public enum MoveTypes
    { WALK, FLY };

    private const float MAGNITUDE_SHAKE_RATIO = 0.9f;
    private const float ANGLE_SHAKE = 5f;
    private const float FLYING_SPEED = 3f;

    /// <summary>
    /// Length in seconds of the downward drop in StartJetPackWithDrop.
    /// </summary>
    private const float JET_PACK_DROP_TIME = 0.25f;
    /// <summary>
    /// Fraction of the current maximum pull beyond which the aim starts to wobble; at 1 only a drag
    /// longer than the clamp wobbles.
    /// </summary>
    private static readonly float RANDOM_LIMIT_RATIO = 1f;
    /// <summary>
    /// Cap, in degrees, on the wobble half-range randomAngle.
    /// </summary>
    private static readonly float MAX_RANDOM_ANGLE = 1f;
    /// <summary>
    /// Seconds between starting the walk animation and starting to move; used by both the walk
    /// coroutine and the end-game walk.
    /// </summary>
    protected const float START_WALK_DELAY = 0.263f;
    /// <summary>
    /// Horizontal units per second; a walk's duration is its x distance divided by this.
    /// </summary>
    protected const float WALKING_SPEED = 1.1f;

    /// <summary>
    /// Full shot strength on normal ground; the power ratio and all swing thresholds are measured
    /// against it, even on sand.
    /// </summary>
    public const float MAX_MAGNITUDE = 1.8f;

    public float MoveTime;
    /// <summary>
    /// Horizontal distance at or beyond which a move inside one walking zone flies instead of
    /// walking.
    /// </summary>
    public float FlightDistance;
    [SerializeField]
    private float SAND_FORCE_RATIO;
    [SerializeField]
    private float offset;

    [SerializeField]
    private TheBall ball;
    [SerializeField]
    private Transform headPosition;
    [SerializeField]
    protected ZuckoAnimationController animationController;
    [SerializeField]
    protected ZuckoSoundController soundController;

    [Header ("Debug, remove for release")]
    [SerializeField]
    Text ballDebugText;
    [SerializeField]
    TerrainHandler terrain;
    [SerializeField]
    private bool forceTeleport;

    /// <summary>
    /// Local scales that mirror the character on x: the first faces right, the second faces left.
    /// </summary>
    protected readonly Vector3 forwardZuckoOrientation = new Vector3(1f, 1f, 1f);
    protected readonly Vector3 backwardZuckoOrientation = new Vector3(-1f, 1f, 1f);

    /// <summary>
    /// Speed and sign of the alpha sweep: alpha moves 25 units per second, and the sign flips at 0
    /// and 1.
    /// </summary>
    private float direction = 25f;
    /// <summary>
    /// Current half-range in degrees of the aim wobble; it grows while the drag is over the limit
    /// and drops back to MIN_RANDOM_ANGLE otherwise.
    /// </summary>
    private float randomAngle = MIN_RANDOM_ANGLE;
    /// <summary>
    /// Fractions of MAX_MAGNITUDE that split shots into strong, medium, chip and put swings in
    /// StartShotAnimationAndShot.
    /// </summary>
    private readonly float strongCoef = 0.8f;
    private readonly float mediumCoef = 0.5f;
    private readonly float chipCoef = 0.3f;
    /// <summary>
    /// Degrees from the horizontal within which medium and chip shots use the low swing instead.
    /// </summary>
    private readonly float lowSwingAngle = 30;
    private ZuckoStates zuckoState;
    /// <summary>
    /// A move request that arrived while busy; targetSet tells onBackToIdleFromShot to replay it.
    /// </summary>
    private Vector3 targetLocation;
    private bool targetSet;
    /// <summary>
    /// Set by every MoveZuckoTo call; forces a walk regardless of zone and distance.
    /// </summary>
    private bool onlyWalk;
    /// <summary>
    /// Passed to the landing animation after a flight; walks do not use it.
    /// </summary>
    private System.Action touchDown;
    private System.Action finishedMoving;
    /// <summary>
    /// Public hook invoked after finishedMoving at the end of every completed move.
    /// </summary>
    public System.Action finishedMovingExtra;
    private TurnLeftColliders turnLeftCollider;
    private WalkingZones walkingZones;
    private ShadowController shadowController;
    private InGameGui inGameGui;
    private FlyingController flyingController;

    /// <summary>
    /// Phase in roughly 0..1 that sweeps the wobble angle between -randomAngle and +randomAngle
    /// while aiming.
    /// </summary>
    private float alpha;
    private static readonly float MIN_RANDOM_ANGLE = 0;
    
    /// <summary>
    /// Subscribes to the animation's shot-finished and shot-cancel events and looks up scene
    /// helpers. TurnLeftColliders is found before the first SetZuckosOrientation because it decides
    /// the facing. The turn-left colliders, WalkingZones and InGameGui may be absent; they are
    /// checked for null before use.
    /// </summary>
    void Start()
    { 
        animationController.backToIdleFromShot += onBackToIdleFromShot;
        animationController.onShotCancel += onShotCancel;
        turnLeftCollider = FindObjectOfType<TurnLeftColliders>();
        SetZuckosOrientation();
        walkingZones = FindObjectOfType<WalkingZones>();
        shadowController = GetComponentInChildren<ShadowController>();
        inGameGui = FindObjectOfType<InGameGui>();

        flyingController = GetComponent<FlyingController>();

        if (ballDebugText != null)
        {
            ballDebugText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// While aiming, alpha bounces between 0 and 1. At 60 frames per second each step is about 25 ×
    /// 0.0167 ≈ 0.42, so alpha goes 0, 0.42, 0.83, 1.25 and then turns back; it can overshoot
    /// either end by up to one step.
    /// </summary>
    void Update () {
        if (zuckoState == ZuckoStates.SHOT_IN_PROGRESS)
        {
            alpha += Time.deltaTime * direction;
            if (direction > 0 && alpha >= 1f)
            {
                direction *= -1;
            }
            if (direction < 0 && alpha <= 0)
            {
                direction *= -1;
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
            Debug.Log("CURRENT STATE " + zuckoState.ToString());
    }


    /// <summary>
    /// Stops every coroutine on this component, which ends any walk, straight flight or jet-pack
    /// drop in progress. Animation, path flight, sound and facing then return to idle.
    /// </summary>
    internal void ResetState()
    {
        StopAllCoroutines();
        changeZuckoState(ZuckoStates.IDLE);
        animationController.StartIdle();
        flyingController.ResetState();
        soundController.PlayIdle();
        SetZuckosOrientation();
    }

    /// <summary>
    /// Sets the waiting state from any state; only this state lets StartShotProcessInput begin
    /// aiming.
    /// </summary>
    public void OnTouchDown()
    {
        changeZuckoState(ZuckoStates.SHOT_WAITING_CAMERA);
    }

    /// <summary>
    /// Ignored unless a touch-down came first. alpha restarts at 0, so the wobble sweep starts from
    /// -randomAngle.
    /// </summary>
    public void StartShotProcessInput()
    {
        if (zuckoState != ZuckoStates.SHOT_WAITING_CAMERA)
            return;

        alpha = 0f;
        soundController.PlayPrepareForShot();
        animationController.PrepareForShot();
        changeZuckoState(ZuckoStates.SHOT_IN_PROGRESS);
    }

    /// <summary>
    /// Recomputes the aim on each drag. The ratio divides by MAX_MAGNITUDE, not by the sand cap, so
    /// on sand the indicator and sound never reach full power. The indicator is placed at the
    /// ball's screen position and is skipped for a zero drag.
    /// </summary>
    public void OnTouchMoved(Vector2 deltaTouch)
    {
        if (zuckoState == ZuckoStates.SHOT_IN_PROGRESS)
        {
            var shotVector = CalculateCurrentShotVector(deltaTouch);
            SetDebugData(shotVector);
            
            float magnitudeRatio = shotVector.magnitude / MAX_MAGNITUDE;

            if (inGameGui != null && deltaTouch != Vector2.zero)
                inGameGui.SetShootIndicator(Camera.main.WorldToScreenPoint(ball.transform.position), magnitudeRatio, Vector2.Angle(shotVector, Vector2.right));

            soundController.PlayGeiger(magnitudeRatio);
            animationController.SetLastShotPower(magnitudeRatio);
        }
    }

    /// <summary>
    /// Fires the shot only while aiming, and then returns true; from any other state it drops to
    /// IDLE and returns false. The final vector gets the stronger wobble, and the character is
    /// turned to face the shot's x direction; an x of exactly 0 faces left.
    /// </summary>
    public bool OnTouchUp(Vector2 deltaTouch)
    {
        if (zuckoState == ZuckoStates.SHOT_IN_PROGRESS)
        {
            var shotVector = CalculateCurrentShotVector(deltaTouch, true);
            transform.localScale = shotVector.x > 0 ? forwardZuckoOrientation : backwardZuckoOrientation;
            SetDebugData(shotVector);

            StartShotAnimationAndShot(shotVector);
            soundController.StopGeiger();

            if (inGameGui != null)
                inGameGui.DisableShootIndicator();

            return true;
        }
        else
        {
            changeZuckoState(ZuckoStates.IDLE);
        }
        return false;

    }

    /// <summary>
    /// Drops to IDLE at once and passes cancelFinished to the animation controller; the indicator
    /// and power sound are switched off.
    /// </summary>
    public void OnTouchCancel(System.Action cancelFinished)
    {
        changeZuckoState(ZuckoStates.IDLE);
        animationController.ShotCancel(cancelFinished);
        if (inGameGui != null)
            inGameGui.DisableShootIndicator();
        soundController.StopGeiger();
    }

    /// <summary>
    /// Sand caps the pull at MAX_MAGNITUDE × SAND_FORCE_RATIO; every other surface uses
    /// MAX_MAGNITUDE.
    /// </summary>
    private float GetCurrentMaxMagnitude()
    {
        switch (ball.GetSurface())
        {
            case SurfaceType.Normal:
                return MAX_MAGNITUDE;

            case SurfaceType.Sand:
                return MAX_MAGNITUDE * SAND_FORCE_RATIO;

            default:
                return MAX_MAGNITUDE;
        }
    }

    /// <summary>
    /// Clamps the drag to the surface cap and, if the drag is over-pulled, rotates it by a wobble
    /// angle; isShotVector marks the final call from OnTouchUp.
    /// </summary>
    private Vector2 CalculateCurrentShotVector(Vector2 deltaTouch, bool isShotVector = false)
    {
        var maxMagnitude = GetCurrentMaxMagnitude();
        var shotVector = Vector2.ClampMagnitude(deltaTouch, maxMagnitude);
        
        // Over-pull case: the angle alpha × 2r − r, with r = randomAngle, runs from −r to +r as
        // alpha sweeps 0..1. Example: alpha 0.75 and r 1 give 0.5 degrees.
        if (deltaTouch.magnitude > maxMagnitude * RANDOM_LIMIT_RATIO)
        {
            var currentAngle = alpha * (randomAngle * 2) - randomAngle;

            // On release the wobble is quadrupled and the length is raised by 5%, so the shot can
            // exceed the cap by that much; the 0.5-degree example becomes 2 degrees.
            if (isShotVector)
            {
                currentAngle *= 4;
                shotVector *= 1.05f;
            }

            // r grows by the frame time on each over-pulled call, so the wobble widens the longer
            // the player over-pulls, up to MAX_RANDOM_ANGLE.
            randomAngle += Time.deltaTime;
            if (randomAngle > MAX_RANDOM_ANGLE)
            {
                randomAngle = MAX_RANDOM_ANGLE;
            }

            // Euler about z rotates the 2D vector by degrees, counter-clockwise for positive
            // angles, and keeps its length.
            shotVector = Quaternion.Euler(0f, 0f, currentAngle) * shotVector;
        }
        else
        {
            // A drag within the cap resets the wobble width, so the next over-pull starts with no
            // wobble.
            randomAngle = MIN_RANDOM_ANGLE;
        }

        // Shots never point below horizontal; only y is zeroed, so x keeps its value.
        if (shotVector.y < 0)
        {
            shotVector.y = 0;
        }

        return shotVector;
    }

    /// <summary>
    /// Shows the length and the angle from the right, in degrees, with two decimals when a debug
    /// text is assigned.
    /// </summary>
    private void SetDebugData(Vector2 shootVector)
    {
        if (ballDebugText != null)
        {
            ballDebugText.text = shootVector.magnitude.ToString("F2") + "\n"
                                + Vector2.Angle(shootVector, Vector2.right).ToString("F2");
        }
    }

    /// <summary>
    /// Chooses the swing sound and animation, and hands each animation a callback that calls
    /// ball.executeShot with the final vector. Sand overrides every other case. Bands use
    /// MAX_MAGNITUDE 1.8: above 1.44 is strong, above 0.9 medium, above 0.54 chip, and anything
    /// else is a put with no swing sound. In the medium and chip bands, an angle under 30° or over
    /// 150° from the right uses the low swing. Example: length 1.0 at 20° is medium and flat, so it
    /// gets the low swing.
    /// </summary>
    private void StartShotAnimationAndShot(Vector2 shootVector)
    {
        // Records the ball's start position for the animation before any shot is set up.
        animationController.SetStartBallPos(ball.transform.position);
        if (ball.GetSurface() == SurfaceType.Sand)
        {
            soundController.PlaySwingToBallStrong();
            animationController.ExecuteSandShot(() => ball.executeShot(shootVector));
        }
        else if (shootVector.magnitude > strongCoef * MAX_MAGNITUDE)
        {
            soundController.PlaySwingToBallStrong();
            animationController.ExecuteStrongShot(() => ball.executeShot(shootVector));
        }
        else if (shootVector.magnitude > mediumCoef * MAX_MAGNITUDE)
        {
            if (Vector2.Angle(shootVector, Vector2.right) < lowSwingAngle || Vector2.Angle(shootVector, Vector2.right) > 180 - lowSwingAngle)
            {
                soundController.PlaySwingToBallLowAngle();
                animationController.ExecuteLowSwingShot(() => ball.executeShot(shootVector));
            }
            else
            {
                soundController.PlaySwingToBallMedium();
                animationController.ExecuteMediumShot(() => ball.executeShot(shootVector));
            }
        }
        else if (shootVector.magnitude > chipCoef * MAX_MAGNITUDE)
        {
            if (Vector2.Angle(shootVector, Vector2.right) < lowSwingAngle || Vector2.Angle(shootVector, Vector2.right) > 180 - lowSwingAngle)
            {
                soundController.PlaySwingToBallLowAngle();
                animationController.ExecuteLowSwingShot(() => ball.executeShot(shootVector));
            }
            else
            {
                soundController.PlaySwingToBallPut();
                animationController.ExecuteChipShot(() => ball.executeShot(shootVector));
            }
        }
        else
        {
            animationController.ExecutePutShot(() => ball.executeShot(shootVector));
        }
    }

    /// <summary>
    /// Rotates the vector clockwise by angle degrees into the xy plane with z 0; (1, 0) at 90 gives
    /// (0, −1, 0).
    /// </summary>
    private Vector3 offsetVector(Vector2 vector, float angle)
    {
        float x;
        float y = vector.y * Mathf.Cos(angle * Mathf.Deg2Rad) - vector.x * Mathf.Sin(angle * Mathf.Deg2Rad);
        x = vector.x * Mathf.Cos(angle * Mathf.Deg2Rad) + vector.y * Mathf.Sin(angle * Mathf.Deg2Rad);
        return new Vector3(x, y, 0);
    }

    /// <summary>
    /// Only resets the state to IDLE; running coroutines and animations are left alone.
    /// </summary>
    public void HazardOccured()
    {
        changeZuckoState(ZuckoStates.IDLE);
    }

    /// <summary>
    /// Records the landing spot for the animation. With the angry flag, unless hovering, the angry
    /// animation and a random angry sound play first. Its callback sets IN_EXTRAANIMATION so that
    /// the following MoveZuckoTo moves at once instead of queuing.
    /// </summary>
    public void MoveToBall(Vector3 position, System.Action callback = null, System.Action touchDownCallback = null, bool withAnghyAnim = false)
    {
        animationController.SetEndBallPos(position);
        if (withAnghyAnim && zuckoState != ZuckoStates.IDLE_IN_FLIGTH)
        {
            animationController.SetAngryAnim(() =>
            {
                changeZuckoState(ZuckoStates.IN_EXTRAANIMATION);
                MoveZuckoTo(position, callback, touchDownCallback);
            });
            soundController.PlayAngryAnim();
        }
        else
            MoveZuckoTo(position, callback, touchDownCallback);
    }

    /// <summary>
    /// IN_EXTRAANIMATION lets a MoveZuckoTo made during or after the happy animation start
    /// immediately.
    /// </summary>
    public void ExecuteLuckyShotAnimation(System.Action callback)
    {
        changeZuckoState(ZuckoStates.IN_EXTRAANIMATION);
        soundController.PlayHappyAnim();
        animationController.SetHappyAnim(callback);
    }

    /// <summary>
    /// In IDLE, IDLE_IN_FLIGTH or IN_EXTRAANIMATION it moves now. Otherwise it stores the target
    /// and callbacks for onBackToIdleFromShot, overwriting any earlier queued request. onlyWalk is
    /// stored in either case and is read when the move actually starts.
    /// </summary>
    public void MoveZuckoTo(Vector3 position, System.Action targetRechedCallback, System.Action touchDown = null, bool onlyWalk = false)
    {
        this.onlyWalk = onlyWalk;
        if (zuckoState == ZuckoStates.IDLE || zuckoState == ZuckoStates.IDLE_IN_FLIGTH || zuckoState == ZuckoStates.IN_EXTRAANIMATION)
        {
            finishedMoving = targetRechedCallback;
            this.touchDown = touchDown;
            MoveZuckoToPosition(position);

            // Cleared after an immediate start so that an older queued target is not replayed
            // later.
            targetSet = false;
        }
        else
        {
            targetLocation = position;
            finishedMoving = targetRechedCallback;
            this.touchDown = touchDown;
            targetSet = true;
        }
    }

    /// <summary>
    /// Sets the state directly, drops slightly for JET_PACK_DROP_TIME seconds, then rises into a hover
    /// only if nothing changed the state during the drop.
    /// </summary>
    public void StartJetPackWithDrop()
    {
        zuckoState = ZuckoStates.IDLE_IN_FLIGTH;
        shadowController.fadeOut();
        animationController.StopInFlight();
        // Net effect: 0.5 down over 0.25 seconds, then 0.7 up over 0.5 seconds, ending 0.2 above
        // the starting height.
        StartCoroutine(FlyToPos(transform.position - new Vector3(0, 0.5f, 0), JET_PACK_DROP_TIME, () => {
            if (zuckoState == ZuckoStates.IDLE_IN_FLIGTH) {
                animationController.StartFlight();
                soundController.PlayInFlight();
                StartCoroutine(FlyToPos(transform.position + new Vector3(0, 0.7f, 0), moveTime: 0.5f));
            } }));
    }

    /// <summary>
    /// Stops the path flight and the flight animation but keeps the air state, so the next move
    /// starts at once and skips the take-off sound, animation and shadow fade.
    /// </summary>
    public void StopInFlihgt()
    {
        flyingController.StopInFlight();
        animationController.StopInFlight();
        zuckoState = ZuckoStates.IDLE_IN_FLIGTH;
    }

    /// <summary>
    /// Called by the animation controller after a shot. IDLE is set first, so a queued move runs as
    /// a fresh start from the ground, with take-off effects.
    /// </summary>
    void onBackToIdleFromShot()
    {
        changeZuckoState(ZuckoStates.IDLE);

        if (targetSet)
        {
            MoveZuckoToPosition(targetLocation);
            targetSet = false;
        }
    }

    void onShotCancel()
    {
        changeZuckoState(ZuckoStates.IDLE);
    }

    /// <summary>
    /// skipStart is read before the state becomes MOVING, since afterwards a hover can no longer be
    /// detected. Order of choice: walk when ShouldWalkTo or onlyWalk holds, else a path flight when
    /// FlyingController has one, else a straight 2-second flight whatever the distance.
    /// </summary>
    protected virtual void MoveZuckoToPosition(Vector3 position)
    {
        var skipStart = false;
        if (zuckoState == ZuckoStates.IDLE_IN_FLIGTH)
        {
            skipStart = true;
        }

        changeZuckoState(ZuckoStates.MOVING);

        if (ShouldWalkTo(position) || onlyWalk)
        {
            // Walk time is the x distance over WALKING_SPEED: 2.2 units take 2 seconds, after the
            // start delay.
            StartCoroutine(CompleteWalkToPos(position, Mathf.Abs((transform.position - position).x) / WALKING_SPEED));
        }
        else if (flyingController.HavePath())
        {
            // The first callback runs on take-off and the second on arrival; only the landing
            // passes touchDown on to the animation.
            flyingController.FlyTo(position,
                () =>
                {
                    if (!skipStart) {
                        soundController.PlayStartFlight();
                        animationController.StartFlight();
                        shadowController.fadeOut();
                    }
                },
                () =>
                {
                    animationController.StopFlight(ZuckoFinishedMoving, touchDown);
                    SetZuckosOrientation();
                    soundController.PlayFlightLanding();
                    shadowController.fadeIn(transform.position);
                });
        }
        else
        {
            StartCoroutine(CompleteFlyToPos(position, 2f, skipStart));
        }
    }

    /// <summary>
    /// Walks only inside one walking zone and under FlightDistance horizontally; with no
    /// WalkingZones in the scene, every move flies.
    /// </summary>
    private bool ShouldWalkTo(Vector3 position)
    {
        if (walkingZones != null && walkingZones.AreInSameZone(transform.position, position))
        {
            return Mathf.Abs((transform.position - position).x) < FlightDistance;
        }
        return false;
    }

    /// <summary>
    /// Lerps in a straight line by elapsed time, one step per frame. It then lands through the
    /// animation controller, which is given ZuckoFinishedMoving and touchDown.
    /// </summary>
    IEnumerator CompleteFlyToPos(Vector3 position, float moveTime, bool skipStart)
    {
        if (!skipStart)
        {
            soundController.PlayStartFlight();
            animationController.StartFlight();
            shadowController.fadeOut();
        }

        float startTime = Time.time;
        Vector3 startPos = transform.position;
        while (Time.time - startTime < moveTime)
        {
            transform.position = Vector3.Lerp(startPos, position, (Time.time - startTime) / moveTime);
            yield return new WaitForEndOfFrame();
        }
        animationController.StopFlight(ZuckoFinishedMoving, touchDown);
        	
        SetZuckosOrientation();
        soundController.PlayFlightLanding();
        shadowController.fadeIn(transform.position);
    }

    /// <summary>
    /// Faces the direction of travel before starting, with equal x facing left; the walking sound
    /// starts from the animation's callback.
    /// </summary>
    IEnumerator CompleteWalkToPos(Vector3 position, float moveTime)
    {
        transform.localScale = transform.position.x < position.x ? forwardZuckoOrientation : backwardZuckoOrientation;
        animationController.StartWalking(delegate { soundController.PlayStartWalking(); });

        yield return new WaitForSeconds(START_WALK_DELAY);

        float startTime = Time.time;
        Vector3 startPos = transform.position;
        while (Time.time - startTime < moveTime)
        {
            transform.position = Vector3.Lerp(startPos, position, (Time.time - startTime) / moveTime);
            yield return new WaitForEndOfFrame();
        }

        // ZuckoFinishedMoving is handed to the animation controller rather than called here.
        // Facing is then reset from the turn-left colliders.
        animationController.StopWalking(ZuckoFinishedMoving);

        SetZuckosOrientation();
        soundController.PlayStopWalking();
    }

    /// <summary>
    /// Runs the caller's callback, then the extra hook. Both run while the state is still MOVING,
    /// so a MoveZuckoTo from inside them is queued, not started. IDLE is set afterwards only if the
    /// state is still MOVING, which keeps any state a callback chose.
    /// </summary>
    protected void ZuckoFinishedMoving()
    {
        if (finishedMoving != null)
            finishedMoving();
        else
        {
            Debug.Log("finishedMoving null");
        }

        if(finishedMovingExtra != null)
        {
            finishedMovingExtra();
        }
            

        if (zuckoState == ZuckoStates.MOVING)
        {
            changeZuckoState(ZuckoStates.IDLE);
        }
    }

    /// <summary>
    /// Faces left only where a turn-left collider covers the current position; with no colliders in
    /// the scene it always faces right.
    /// </summary>
    protected void SetZuckosOrientation()
    {
        if (turnLeftCollider != null && turnLeftCollider.ShouldTurnLeft(transform.position))
        {
            transform.localScale = backwardZuckoOrientation;
        }
        else
        {
            transform.localScale = forwardZuckoOrientation;
        }
    }

    public void RefreshOrientation()
    {
        SetZuckosOrientation();
    }

    #region PlayerInterface implementation
    /// <summary>
    /// While IN_TRANSPORT, move requests are queued rather than started.
    /// </summary>
    public void SetStartTransportation()
    {
        changeZuckoState(ZuckoStates.IN_TRANSPORT);
    }

    public void SeFinishTransportation()
    {
        changeZuckoState(ZuckoStates.IDLE);
    }
    #endregion

    #region additionalFunctions

    /// <summary>
    /// Most state writes go through here; StartJetPackWithDrop and StopInFlihgt assign the field
    /// directly.
    /// </summary>
    protected void changeZuckoState(ZuckoStates newState)
    {
        zuckoState = newState;
    }

    /// <summary>
    /// Timed straight-line move used by the jet-pack drop and rise; endAction runs once the time is
    /// up.
    /// </summary>
    IEnumerator FlyToPos(Vector3 position, float moveTime, System.Action endAction = null)
    {
        float startTime = Time.time;
        Vector3 startPos = transform.position;
        while (Time.time - startTime < moveTime)
        {
            transform.position = Vector3.Lerp(startPos, position, (Time.time - startTime) / moveTime);
            yield return new WaitForEndOfFrame();
        }

        if (endAction != null)
            endAction();
    }
    #endregion

    #region PlayerPositionInterface implementation

    public Vector3 getPosition()
    {
        return transform.position;
    }
    /// <summary>
    /// Reads the world position of the assigned head transform.
    /// </summary>
    public Vector3 getHeadPosition()
    {
        return headPosition.position;
    }
    #endregion
}
